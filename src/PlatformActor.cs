using UnityEngine;
using System.Collections;

/// <summary>
/// Movement shared by Fran and enemies: grounding, walking, jumping, stunning, knockout and pause.
/// Each instance registers itself with GameDictionary for its lifetime.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
public class PlatformActor : MonoBehaviour {
    public bool isGrounded;
    // The platform landed on
    GameObject ground;

    Rigidbody2D body;
    Animator animator;
    SpriteRenderer sprite;

    Vector2 faceDirection = Vector2.right;

    bool stunned = false;
    float stunTime = 0;
    Vector2 stunPosition = Vector2.zero;

    void Awake() {
        GameDictionary.AddActor(this.gameObject);
        // Puts actors on the Actor layer, which the Platform-only checks and raycasts ignore.
        this.gameObject.layer = LayerMask.NameToLayer("Actor");
        body = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    void OnDestroy() {
        GameDictionary.RemoveActor(this.gameObject);
    }

    /// <summary>
    /// Counts as grounded only when the first contact normal is exactly up, so contacts at an angle
    /// do not count.
    /// </summary>
    void OnCollisionEnter2D(Collision2D coll) {
        // This bodies has landed on the ground
        if (coll.gameObject.layer == LayerMask.NameToLayer("Platform") &&
                coll.contacts[0].normal == Vector2.up) {
            isGrounded = true;
            ground = coll.gameObject;
            if (animator)
                animator.SetBool("Ground", true);
        }
    }

    void OnCollisionExit2D(Collision2D coll) {
        // this body has left the ground; an exit has no contacts, so compare with the platform
        // landed on
        if (coll.gameObject == ground) {
            isGrounded = false;
            if (animator)
                animator.SetBool("Ground", false);
        }
    }

    // Performs actions based on actor actions
    void FixedUpdate() {
        // While stunned, the actor is pinned at stunPosition and shakes by 0.125·sin(16π·t), which
        // is 8 shakes per second, or 16 in a 2 s stun. When the stun ends, it snaps back to that
        // spot.
        if (stunned) {
            stunTime -= Time.fixedDeltaTime;
            transform.position =
                (Vector2)stunPosition + 
                Vector2.right*0.125f*Mathf.Sin(stunTime*16*Mathf.PI);
            if (stunTime <= 0) {
                stunned = false;
                transform.position = stunPosition;
            }
        }


        if (animator)
            animator.SetFloat("Vertical", body.velocity.y);
    }

    Vector2 frozenVelocity;

    /// <summary>
    /// The velocity must be stored before the body turns kinematic so that resuming restores it.
    /// Disabling the collider and setting the animator speed to 0 freeze the actor fully.
    /// </summary>
    void Pause(bool state) {
        Collider2D coll = GetComponent<Collider2D>();
        coll.enabled = state;
        // Resume with the stored velocity, or freeze in place
        if (state) {
            body.isKinematic = false;
            body.velocity = frozenVelocity;
        } else {
            frozenVelocity = body.velocity;
            body.isKinematic = true;
        }

        if (animator)
            animator.speed = (state ? 1 : 0);

        this.enabled = state;
    }

    /// <summary>
    /// Moves by transform at horzSpeed units per second rather than through velocity. faceDirection
    /// keeps the last nonzero direction.
    /// </summary>
    void Walk(float horzSpeed) {
        if (stunned)
            return;

        // Don't do anything if force is zero
        if (horzSpeed != 0)
            faceDirection = new Vector2(horzSpeed, 0);

        if (animator)
            animator.SetFloat("Horizontal", horzSpeed);

        if (horzSpeed != 0)
            transform.Translate(Time.fixedDeltaTime*horzSpeed, 0, 0);
    }

    /// <summary>
    /// Solves v² = 2gh for the takeoff speed with 0.125 added to the height. With gravity of 9.81
    /// and a height of 1, v = √(2·9.81·1.125) ≈ 4.70.
    /// </summary>
    void Jump(float jumpHeight) {
        if (stunned)
            return;

        Debug.Log("Jump");

        // Using the SUVAT lowercases: v^2 = u^2 + 2as
        // We want v to be calculated in our desired height
        float vertSpeed = Mathf.Sqrt(
                2*-Physics2D.gravity.y*(jumpHeight+0.125f));

        // On the velocity "momentum", it is clobbered
        body.velocity = new Vector2(body.velocity.x, vertSpeed);
    }

    void Attack() {
        if (stunned)
            return;

        Debug.Log("Attack!");
    }

    public Vector2 GetDirection() {
        return faceDirection.normalized;
    }

    public bool IsStunned() {
        return stunned;
    }

    /// <summary>
    /// stunPosition is taken only on the first stun, so a repeat stun restarts the timer without
    /// moving the center of the shake. The time is replaced, not added.
    /// </summary>
    void Stun(float time) {
        if (!stunned)
            stunPosition = transform.position;

        stunned = true;
        stunTime = time;
    }

    /// <summary>
    /// The stun must be cleared before calling Jump, because Jump does nothing while stunned.
    /// Disabling the colliders lets the body fall through everything.
    /// </summary>
    void Kill() {
        stunned = false;

        // destroy own collider
        Collider2D[] coll = GetComponents<Collider2D>();
        foreach (Collider2D C in coll)
            C.enabled = false;

        // kick self in the air
        isGrounded = false;
        // Clearing the constraints lets the body move and rotate freely as it flips away.
        body.constraints = 0;

        // Flip away
        faceDirection = -faceDirection;
        Jump(0.5f);

        transform.Rotate(Vector3.forward, 180);
    }

    IEnumerator DieSpinning() {
        while (true) {
            yield return new WaitForSeconds(0.1f);
            transform.Rotate(Vector3.forward, 90);
        }
    }
}
