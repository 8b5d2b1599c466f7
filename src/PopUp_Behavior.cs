/*
 * Lets a pop-up remove itself: DestroyMe destroys the GameObject this component sits on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PopUp_Behavior : MonoBehaviour
{
    public void DestroyMe()
    {
        Destroy(gameObject);
    }
}
