/*
 * When its animator state is entered, waits for the state's length in seconds and then fires the
 * animator's Follow trigger. The wait runs on Fran's actor.
 */
using UnityEngine;
using System.Collections;

public class FranPoseAnimation : StateMachineBehaviour {
    /// <summary>
    /// A StateMachineBehaviour runs no coroutine, so Fran's actor runs Follow.
    /// </summary>
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.GetComponent<FranActor>().StartCoroutine(Follow(animator, stateInfo, layerIndex));
    }

    IEnumerator Follow(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Debug.Log("Starting Cinematic");
        yield return new WaitForSeconds(stateInfo.length);
        animator.SetTrigger("Follow");
    }
}
