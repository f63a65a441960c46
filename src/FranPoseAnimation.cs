using UnityEngine;
using System.Collections;

public class FranPoseAnimation : StateMachineBehaviour {
    /// <summary>
    /// Fires Follow once the state's length in seconds has passed.
    /// </summary>
    IEnumerator OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Debug.Log("Starting Cinematic");
        yield return new WaitForSeconds(stateInfo.length);
        animator.SetTrigger("Follow");
    }
}
