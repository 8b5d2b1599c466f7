/// <summary>
/// The pool under the name Turret_Control requires; it is a Pools with nothing of its own.
/// </summary>
public class ObjectPooler : Pools
{
}
