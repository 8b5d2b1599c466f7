// Stand-in for UnityEngine's Camera (orthographic, 16:9) and Screen (1920x1080).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();

        public bool orthographic = true; // always seen as orthographic
        public float orthographicSize = 5f;

        public Camera() => all.Add(this);

        /// <summary>
        /// This is read-only here and comes from the fixed Screen size. In Unity, aspect can be
        /// set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera tagged "MainCamera" on an object in play.
        public static Camera main
        {
            get
            {
                for (int i = 0; i < all.Count; i++)
                {
                    var c = all[i];
                    if (c.destroyed) all.RemoveAt(i--);
                    else if (c.enabled && !(c.go is null) && c.go.tag == "MainCamera" && Engine.Running(c.go)) return c;
                }
                return null;
            }
        }

        Vector3 HalfSize => new Vector3(orthographicSize * aspect, orthographicSize, 1f);

        public Vector3 ViewportToWorldPoint(Vector3 p) =>
            transform.position + transform.rotation * Vector3.Scale(HalfSize, new Vector3(p.x * 2f - 1f, p.y * 2f - 1f, p.z));

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            var half = HalfSize;
            return new Vector3((local.x / half.x + 1f) / 2f, (local.y / half.y + 1f) / 2f, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed in this stub, while Unity reports the real window or screen size in
        /// pixels.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }
}
