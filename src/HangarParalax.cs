/*
 * Shifts each hangar layer sideways with device tilt, easing toward its target every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class HangarParalax : MonoBehaviour
{
    [SerializeField]
    public RectTransform[] hangarPlanes;

    Vector2 newPos = Vector2.zero;
    private void Update()
    {
        for (int i = 0; i < hangarPlanes.Length; i++)
        {
            // Later layers move further: with acceleration.x at 0.5, layer 0 targets x 4.5 and
            // layer 2 targets 13.5.
            newPos = new Vector2(Input.acceleration.x * 9f*(i+1), 0);
            hangarPlanes[i].anchoredPosition =
                Vector2.Lerp(hangarPlanes[i].anchoredPosition, newPos, Time.deltaTime);
        }
    }
}
