// Stand-in for Pixelnest.BulletML's BulletSourceScript: runs a plain BulletML pattern (fire, wait, repeat, action).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using BulletMLLib;
using UnityEngine;

namespace Pixelnest.BulletML
{
    public class BulletSourceScript : MonoBehaviour
    {
        public TextAsset xmlFile;
        // Stand-in: the bullet the host gives the source; each fire makes a copy of it.
        public GameObject bulletPrefab;

        private bool isEnded;
        private Coroutine running;
        private float previousDirection;
        private float waitLeft;

        // Setting it true stops the pattern.
        public bool IsEnded
        {
            get { return isEnded; }
            set
            {
                isEnded = value;
                if (value && running != null)
                {
                    StopCoroutine(running);
                    running = null;
                }
            }
        }

        // Starts the pattern again from its top action; with loop the top action restarts when it runs out.
        public void ParsePattern(bool loop = true)
        {
            var root = XDocument.Parse(xmlFile.text).Root;
            if (root.Name.LocalName != "bulletml")
                throw new XmlException("A BulletML pattern's root must be <bulletml>, not <" + root.Name.LocalName + ">");
            var actions = root.Elements().Where(e => e.Name.LocalName == "action").ToList();
            // Only one top action runs: the one labelled exactly "top", or else the first.
            // BulletML lets every action whose label starts with "top" run together, but this stub
            // does not.
            var top = actions.FirstOrDefault(a => (string)a.Attribute("label") == "top") ?? actions.FirstOrDefault();
            if (top == null)
                throw new XmlException("A BulletML pattern needs a top-level <action>");

            if (running != null)
                StopCoroutine(running);
            isEnded = false;
            previousDirection = 0f;
            waitLeft = 0f;
            running = StartCoroutine(Run(top, loop));
        }

        private IEnumerator Run(XElement top, bool loop)
        {
            do
            {
                bool waited = false;
                var steps = RunAction(top);
                while (steps.MoveNext())
                {
                    waited = true;
                    yield return null;
                }
                // A pass that never waits still takes a frame before it starts again.
                if (loop && !waited)
                    yield return null;
            }
            while (loop);
            running = null;
            isEnded = true;
        }

        // Yields once per frame spent waiting.
        private IEnumerator RunAction(XElement action)
        {
            foreach (var element in action.Elements())
            {
                // Only fire, wait, repeat and nested action are run. The other BulletML elements,
                // such as actionRef, fireRef, bulletRef, changeDirection, changeSpeed, accel and
                // vanish, have no effect in this stub.
                switch (element.Name.LocalName)
                {
                    case "fire":
                        Fire(element);
                        break;
                    case "wait":
                        // Frames at 60 per second of scaled time; what a frame overshoots is taken off the next wait.
                        waitLeft += Number(element.Value) / 60f;
                        while (waitLeft > 0.0001f)
                        {
                            yield return null;
                            waitLeft -= Time.deltaTime;
                        }
                        break;
                    case "repeat":
                        int times = (int)Number(Child(element, "times").Value);
                        for (int i = 0; i < times; i++)
                        {
                            var steps = RunAction(Child(element, "action"));
                            while (steps.MoveNext())
                                yield return null;
                        }
                        break;
                    case "action":
                        var inner = RunAction(element);
                        while (inner.MoveNext())
                            yield return null;
                        break;
                }
            }
        }

        private void Fire(XElement fire)
        {
            var bullet = Child(fire, "bullet");
            var directionElement = Child(fire, "direction") ?? (bullet != null ? Child(bullet, "direction") : null);
            var speedElement = Child(fire, "speed") ?? (bullet != null ? Child(bullet, "speed") : null);

            float angle = Direction(directionElement);
            previousDirection = angle;
            float radians = angle * Mathf.Deg2Rad;

            var copy = Instantiate(bulletPrefab, transform.position, Quaternion.identity);
            copy.SetActive(true);
            var script = copy.GetComponent<BulletScript>();
            if (script == null)
                script = copy.AddComponent<BulletScript>();
            script.direction = new Vector2(Mathf.Sin(radians), Mathf.Cos(radians));
            script.speed = speedElement != null ? Number(speedElement.Value) : 1f;
        }

        // BulletML degrees: 0 is up, clockwise.
        private float Direction(XElement element)
        {
            string type = element != null ? (string)element.Attribute("type") ?? "aim" : "aim";
            float value = element != null ? Number(element.Value) : 0f;
            switch (type)
            {
                case "absolute":
                    return value;
                case "sequence":
                    return previousDirection + value;
                case "relative":
                    return Angle(transform.right) + value;
                default:
                    // Aim at the player; with no player the source fires the way it faces.
                    var player = GameObject.FindGameObjectWithTag("Player");
                    if (player == null)
                        return Angle(transform.right) + value;
                    return Angle(player.transform.position - transform.position) + value;
            }
        }

        private static float Angle(Vector3 v)
        {
            return Mathf.Atan2(v.x, v.y) * Mathf.Rad2Deg;
        }

        // Plain numbers, or "$rank" for the game's difficulty.
        private static float Number(string text)
        {
            text = text.Trim();
            // Only a bare number or exactly "$rank" is read here. BulletML also allows expressions
            // such as "$rank*2+$rand" or parameters such as "$1", and in this stub those make
            // float.Parse throw.
            if (text == "$rank")
                return GameManager.GameDifficulty();
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static XElement Child(XElement parent, string name)
        {
            return parent.Elements().FirstOrDefault(e => e.Name.LocalName == name);
        }
    }
}
