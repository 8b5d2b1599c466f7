/*
 * Overrides animator state exit with an empty body, so leaving a state runs nothing here.
 */
using UnityEngine;

public class StateBehavior : StateMachineBehaviour
{
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {

    }
}
