using UnityEngine;

/// <summary>
/// A thrown coin. It ignores its thrower, stuns an actor that isn't stunned or knocks out one that
/// is, and drops its collider after the first hit so it affects only one actor.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class ProjectileActor : MonoBehaviour {
    public GameObject parent;

    void OnTriggerEnter2D(Collider2D other) {
        // Do not commit collisions with self
        if (other.gameObject == parent)
            return;

        PlatformActor obstacle = other.gameObject.GetComponent<PlatformActor>();

        // something is hit that is not this actor
        if (obstacle != null) {
            Rigidbody2D body = GetComponent<Rigidbody2D>();

            // bounce backwards a little
            body.velocity = -body.velocity*0.5f;

            // Whatever it hit, lose the collider
            Destroy(GetComponent<Collider2D>());

            // depending on whether it was stunned or not, act accordinly
            // (this is mainly just for the enemy)
            if (!obstacle.IsStunned())
                obstacle.SendMessage("Stun", 2f);
            else
                obstacle.SendMessage("Kill");
        }
    }

    /// <summary>
    /// The coin is removed once it leaves the camera's scan region.
    /// </summary>
    void OnCameraExit() {
        Destroy(gameObject);
    }
}
