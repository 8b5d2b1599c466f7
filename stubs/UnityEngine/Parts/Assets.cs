// Stand-in for UnityEngine's Sprite, Texture and Material (no pixels: a sprite's size, a material's colours).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Vector2 size = Vector2.one;

        public Bounds bounds => new Bounds(Vector3.zero, size);
    }

    public class Texture : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value) => colors[name] = value;
    }
}
