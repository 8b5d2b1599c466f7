/*
 * Holds inspector references to a sector's silo, cannon and turret objects, with no behaviour.
 */
using UnityEngine;

public class MardukSector : MonoBehaviour
{
    public GameObject droneSilo;
    public GameObject laserSilo;
    public GameObject laserCannon;
    public GameObject[] turrets;
}
