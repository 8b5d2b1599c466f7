/*
 * Holds references to three sector objects and has no behaviour of its own.
 */
using UnityEngine;
using Pixelnest.BulletML;

public class Marduk : MonoBehaviour
{
    public GameObject sectorA;
    public GameObject sectorB;
    public GameObject sectorC;
}
