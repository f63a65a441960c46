/*
 * Walks an actor back and forth through PlatformActor's Walk, reversing at ledges and when it runs
 * head-on into a platform wall or another actor. Each physics step, a short downward ray just
 * ahead of its feet detects ledges. Turn sets the direction and facing when a spawner creates it,
 * and leaving the camera's scan region destroys it.
 */
using UnityEngine;

[RequireComponent(typeof(PlatformActor))]
public class TurnipActor : MonoBehaviour {
    PlatformActor selfActor;

    [SerializeField]
    Vector2 walkDirection = Vector2.left;

    [SerializeField]
    float walkSpeed = 2;

    RaycastHit2D frontCheck;

    static char cloneID = 'A';

    void Awake() {
        // The shared counter gives each clone the next letter: the first clone's "(Clone)" suffix
        // becomes " A", the next " B".
        gameObject.name = gameObject.name.Replace("(Clone)", " " + cloneID++);
        selfActor = GetComponent<PlatformActor>();

        Animator animator = GetComponent<Animator>();
        animator.SetLayerWeight(animator.GetLayerIndex("Turnip"), 1);
    }

    void Update() {
        // Draw the walk direction and the front check
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        Vector2 bottomSprite = Vector2.down*0.5f*sprite.bounds.size.y;

        Debug.DrawLine(transform.position, transform.position + (Vector3)walkDirection*walkSpeed, Color.blue);
        Debug.DrawLine(
                (Vector2)transform.position + walkDirection + bottomSprite,
                (Vector2)transform.position + walkDirection + bottomSprite + Vector2.down*0.125f,
                Color.red
        );
    }

    void FixedUpdate() {
        // Check whether frontCheck passed
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        Vector2 bottomSprite = Vector2.down*0.5f*sprite.bounds.size.y;

        // The ray starts one walkDirection ahead at the bottom edge of the sprite and reaches
        // 0.125 down, so it hits only Platform colliders directly under the next step.
        RaycastHit2D frontCheck = Physics2D.Raycast(
                (Vector2)transform.position + walkDirection + bottomSprite,
                Vector2.down,
                0.125f,
                LayerMask.GetMask(new string[] { "Platform" })
        );

        // Reversing only while grounded keeps a falling turnip from flipping every step while no
        // floor is below it.
        if (frontCheck.collider == null && selfActor.isGrounded) {
            walkDirection = -walkDirection;
        }

        selfActor.SendMessage("Walk", walkDirection.x*walkSpeed);
    }

    void OnCollisionEnter2D(Collision2D coll) {
        // Turn around if hitting wall
        if (coll.gameObject.layer == LayerMask.NameToLayer("Platform") &&
                coll.contacts[0].normal == -walkDirection) {
            // A contact normal exactly opposite the walk direction means the turnip hit something
            // head-on.
            walkDirection = -walkDirection;
        }

        // Turn around if colliding into actors
        if (coll.gameObject.GetComponent<PlatformActor>()) {
            // Somehow collided with something
            if (coll.contacts[0].normal == -walkDirection) {
                walkDirection = -walkDirection;
            }
        }
    }

    public void OnCameraExit() {
        Debug.Log(gameObject.name + ": I'm dead");

        // destroy object
        Destroy(gameObject);
    }

    void Turn(Vector2 dir) {
        Debug.Log(gameObject.name + " turning to " + dir);

        walkDirection = dir;

        // Fix sprite animation
        Animator animator = GetComponent<Animator>();
        animator.SetFloat("Horizontal", dir.x);
    }

    void Pause(bool state) {
        this.enabled = state;

        // so Turnip remains on whilst the game is paused
        Animator animator = GetComponent<Animator>();
        animator.SetLayerWeight(animator.GetLayerIndex("Turnip"), 1);
    }
}
