/*
 * Deactivates the assigned object when the animator leaves the state this behaviour is attached
 * to.
 */
using UnityEngine;

public class ExplosionBehavior : StateMachineBehaviour
{
    public GameObject gameObject;

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        gameObject.SetActive(false);
    }
}
