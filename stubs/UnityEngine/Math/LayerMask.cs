// Stand-in for UnityEngine's LayerMask (a bit mask of layers).
namespace UnityEngine
{
    public struct LayerMask
    {
        int mask;

        public int value
        {
            get => mask;
            set => mask = value;
        }

        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int i) => new LayerMask { mask = i };
    }
}
