/*
 * While enabled, it listens for notification events, writes each message into this object's Text
 * and fires the animator's Show trigger.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notification_UI : MonoBehaviour
{
    private Text text;
    private Animator animator;

    private void Awake()
    {
        // Both the Text and the Animator must sit on this GameObject.
        text = GetComponent<Text>();
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        EventManager.OnNotificationTextUpdate += Update_Text;
    }

    private void OnDisable()
    {
        EventManager.OnNotificationTextUpdate -= Update_Text;
    }

    private void Update_Text(string arg)
    {
        text.text = arg;
        animator.SetTrigger("Show");
    }
}
