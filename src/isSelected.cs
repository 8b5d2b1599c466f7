using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Takes the highlight off a menu button when the selection moves away from it.
/// </summary>
public class isSelected : MonoBehaviour
{
    [SerializeField]
    private Color unselectedColor = Color.white;

    /// <summary>
    /// Stops the selection animation and returns the button to scale 1 and its unselected colour.
    /// </summary>
    public void Unscale()
    {
        Animation animation = GetComponent<Animation>();
        if (animation != null)
            animation.Stop();
        transform.localScale = Vector3.one;
        GetComponent<Image>().color = unselectedColor;
    }
}
