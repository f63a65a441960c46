/*
 * Each physics step, reads player input and drives Fran's PlatformActor through Walk and Jump
 * messages, spending coins as thrown projectiles. A collision with another actor either stomps it
 * from above, kills it if already stunned, or hurts Fran. The hurt flag blocks input and further
 * hurts until the Flash coroutine clears it. Coins come from "Coin" triggers, a camera exit ends
 * the level, and standing centred on an "Exit" trigger swaps in the victory animator and disables
 * both of Fran's components.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(PlatformActor))]
public class FranActor : MonoBehaviour {
    PlatformActor selfActor;

    [Header("Mechanics")]
    [SerializeField]
    float walkSpeed;

    [SerializeField]
    float jumpHeight;

    bool hurt = false;

    [Header("Weapon")]
    [SerializeField]
    GameObject projectileType;

    [SerializeField]
    float throwSpeed;

    [SerializeField]
    float throwFrequency = 1f;
    /// <summary>
    /// Seconds left before another throw is allowed; each throw resets it to 1/throwFrequency, so a
    /// frequency of 2 allows one throw every 0.5 s.
    /// </summary>
    float throwTimer = 0;

    [Header("Counter")]
    public int coins = 0;

    static int flashesPerSecond = 4;
    IEnumerator Flash(float time) {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        float timer = 0;
        while (timer < time) {
            // The sprite shows during the first half of each quarter-second cycle. At timer 0.1
            // the fractional part of 0.4 is under 0.5, so it shows; at 0.2 the part is 0.8, so it
            // hides.
            sprite.enabled = (flashesPerSecond * timer - Mathf.Floor(flashesPerSecond * timer) < 0.5);
            yield return new WaitForFixedUpdate();
            timer += Time.fixedDeltaTime;
        }
        sprite.enabled = true;
        hurt = false;
    }

    [Header("Cinematics")]
    [SerializeField]
    RuntimeAnimatorController victoryAnimator;

    // Use this for initialization
    void Awake() {
        hurt = false;
        coins = 0;
        selfActor = GetComponent<PlatformActor>();
    }

    void FixedUpdate() {
        float moveHorizontal = Input.GetAxis("Horizontal");

        if (!hurt)
            selfActor.SendMessage("Walk", moveHorizontal*walkSpeed);

        if (throwTimer > 0)
            throwTimer -= Time.fixedDeltaTime;

        // A throw needs a coin and uses it up, so coins double as ammunition. The projectile's
        // parent is set to Fran so its trigger skips her, and it flies in her facing direction.
        if (!hurt && Input.GetButton("Attack") && throwTimer <= 0 && coins > 0) {
            coins--;
            throwTimer = 1/throwFrequency;
            GameObject proj = Instantiate(projectileType, transform.position, Quaternion.identity) as GameObject;
            ProjectileActor proj_behavior = proj.GetComponent<ProjectileActor>();
            Rigidbody2D proj_physics = proj.GetComponent<Rigidbody2D>();
            proj_behavior.parent = gameObject;
            proj_physics.velocity = selfActor.GetDirection() * throwSpeed;
        }

        // Jumping is allowed only while PlatformActor reports that Fran is standing on top of a
        // platform.
        if (!hurt && Input.GetButton("Vertical") && selfActor.isGrounded) {
            selfActor.SendMessage("Jump", jumpHeight);
        }
    }

    void OnCollisionEnter2D(Collision2D coll) {
        // Fran is hitting another actor
        if (coll.gameObject.GetComponent<PlatformActor>()) {
            // This collision is from above, this enemy is stunned
            if (coll.contacts[0].normal == Vector2.up) {
                // Rebound up from the hit
                selfActor.SendMessage("Jump", 1.0f);

                // Stun the enemy
                coll.gameObject.SendMessage("Stun", 2f);
            }

            // This collision is not from above
            else {
                PlatformActor enemy_actor = coll.gameObject.GetComponent<PlatformActor>();

                // An enemy already stunned by a stomp or a projectile dies on contact instead of
                // hurting Fran.
                if (enemy_actor.IsStunned()) {
                    enemy_actor.SendMessage("Kill");
                } else if (!hurt) {
                    // While hurt, Fran cannot walk, throw or jump, nor be hurt again, until Flash
                    // clears the flag.
                    hurt = true;

                    // drop coin
                    if (coins > 0)
                        coins--;

                    Animator animator = GetComponent<Animator>();
                    Rigidbody2D body = GetComponent<Rigidbody2D>();

                    // push Fran back
                    body.AddForce(selfActor.GetDirection()*-2, ForceMode2D.Impulse);
                    selfActor.SendMessage("Jump", 1.0f);

                    StartCoroutine(Flash(1.0f));

                    animator.SetFloat("Vertical", 1);
                }
            }
        }
    }

    void OnCameraExit() {
        // Reached when CameraActor broadcasts OnCameraExit, meaning Fran has left the camera's
        // scan region, and the level then ends.
        FindObjectOfType<LevelBegin>().SendMessage("Finish");
    }

    void OnTriggerEnter2D(Collider2D other) {
        // collect coin
        if (other.tag == "Coin") {
            Destroy(other.gameObject);
            coins++;
        }
    }
    void OnTriggerStay2D(Collider2D other) {
        // find exit
        if (other.tag == "Exit") {
            // Centered on exit
            if (Mathf.Abs(transform.position.x - (other.gameObject.transform.position.x + other.offset.x)) < 0.5) {
                Debug.Log("End of Level!");

                Animator animator = GetComponent<Animator>();
                Rigidbody2D body = GetComponent<Rigidbody2D>();

                // Replace the animator with a new one that has pose animations
                animator.runtimeAnimatorController = victoryAnimator;

                // Do not let gravity take effect, stop all movements
                body.isKinematic = true;

                // Do not allow the FranActor to control movement
                selfActor.enabled = false;
                // With both components disabled, FixedUpdate stops reading input and the victory
                // pose animation takes over.
                this.enabled = false;
            }
        }
    }

    void Pause(bool state) {
        this.enabled = state;
    }
}
