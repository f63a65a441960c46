/*
 * An animator state that ends the level as soon as it is entered and, while it plays, moves the
 * object up at climbSpeed units per second.
 */
using UnityEngine;

public class FranClimbToEnd : StateMachineBehaviour {
    [SerializeField]
        float climbSpeed;

    override public void OnStateEnter(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex) {
        // stop updating the level
        FindObjectOfType<LevelBegin>().SendMessage("Finish");
    }


    override public void OnStateUpdate(
            Animator animator,
            AnimatorStateInfo stateInfo,
            int layerIndex) {
        animator.gameObject.transform.Translate(Vector2.up * climbSpeed * Time.deltaTime);
    }
}
