/*
 * Slides this object toward the point at levelWidth on x, keeping its starting height, at a fixed
 * speed. That speed is the length of the vector (levelWidth, levelHeight) divided by levelTime:
 * width 30 and height 40 give a length of 50, so a levelTime of 50 gives 1 unit per second.
 */
using UnityEngine;

public class LevelArea : MonoBehaviour
{
    private Vector2 levelEnd;

    private Vector2 levelEndMoveTo;

    private Vector2 levelStart = Vector2.zero;

    public float levelHeight;

    public float levelWidth;

    public float levelTime = 50f;
    public float segmentTime = 5f;

    public float xOffset;

    private void Start()
    {
        levelEnd.x = levelWidth;
        levelEnd.y = levelHeight;

        levelEndMoveTo.x = levelWidth;
        levelEndMoveTo.y = transform.position.y;
    }

    private void Update()
    {
        var speed = Vector2.Distance(levelStart, levelEnd) / levelTime;

        // MoveTowards works in 2D, so assigning its result sets the object's z to 0.
        transform.position = Vector2.MoveTowards(transform.position, levelEndMoveTo, Time.deltaTime * speed);
    }
}
