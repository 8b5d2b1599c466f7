// Stand-in for UnityEngine's Renderer and SpriteRenderer: nothing is drawn; bounds drive OnBecameVisible/OnBecameInvisible.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        internal static readonly List<Renderer> all = new List<Renderer>(); // in play
        static readonly List<Renderer> scratch = new List<Renderer>();

        public bool enabled = true;
        Material own;
        bool visible;

        // This renderer's own material.
        public Material material { get => own ??= new Material(); set => own = value; }


        // Local size before scaling: 1x1 for a plain Renderer, the sprite's size for a SpriteRenderer.
        internal virtual Vector2 Size => Vector2.one;

        public Bounds bounds
        {
            get
            {
                var ext = Physics2D.Extents(transform, Size);
                return new Bounds(transform.position, new Vector3(ext.x * 2f, ext.y * 2f, 0f));
            }
        }

        internal override void EngineEnable() => all.Add(this);

        internal override void EngineDisable()
        {
            all.Remove(this);
            visible = false;
        }

        // Sends OnBecameVisible / OnBecameInvisible when a renderer's bounds start / stop overlapping Camera.main's view.
        internal static void UpdateVisibility()
        {
            var cam = Camera.main;
            Vector3 centre = default, half = default;
            if (cam != null)
            {
                centre = cam.transform.position;
                half = new Vector3(cam.orthographicSize * cam.aspect, cam.orthographicSize, 0f);
            }
            scratch.Clear();
            scratch.AddRange(all);
            foreach (var r in scratch)
            {
                if (!r.live) continue;
                bool seen = false;
                // Only Camera.main's orthographic rectangle counts here, unlike Unity, where being
                // seen by any camera, the Scene view included, makes a renderer visible.
                if (cam != null && r.enabled)
                {
                    var b = r.bounds;
                    seen = b.min.x < centre.x + half.x && b.max.x > centre.x - half.x
                        && b.min.y < centre.y + half.y && b.max.y > centre.y - half.y;
                }
                if (seen == r.visible) continue;
                r.visible = seen;
                Engine.SendMessage(r.go, seen ? "OnBecameVisible" : "OnBecameInvisible", null);
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        internal override Vector2 Size => sprite != null ? sprite.size : Vector2.one;
    }
}
