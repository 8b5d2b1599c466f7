// Stand-in for UnityEngine.PlayerLoop: the namespace the game imports, with one of its marker types.
namespace UnityEngine.PlayerLoop
{
    public struct Initialization { }
}
