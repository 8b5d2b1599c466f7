using UnityEngine;

/// <summary>
/// A bonus lying in the level. Touching the player announces its type and removes it.
/// </summary>
public class Drop_Control : MonoBehaviour
{
    /// <summary>
    /// Drop's bonuses array follows this order, so ShieldRestore is index 4.
    /// </summary>
    public enum Drop_TYPES
    {
        Fireblast,
        Plasma_Spiral,
        Overdrive,
        Nuke,
        ShieldRestore
    }

    public Drop_TYPES type;
    /// <summary>
    /// The lowest difficulty at which this bonus may drop.
    /// </summary>
    public float unlockDifficulty;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            EventManager.PickUpDrop(type);
            Destroy(gameObject);
        }
    }
}
