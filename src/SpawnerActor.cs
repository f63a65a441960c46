/*
 * Spawns one copy of spawnType when the camera broadcasts OnCameraEnter and no earlier copy is
 * still alive, and turns it toward Fran's side. In the editor it shows a translucent preview of
 * the spawn type. In play its sprite is destroyed on wake, so the preview stops.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpawnerActor : MonoBehaviour {
    GameObject child;

    [SerializeField]
    GameObject spawnType;

    Vector2 spawnDirection = Vector2.left;

    void Awake() {
        SpriteRenderer sprite = GetComponent<SpriteRenderer>();
        if (Application.isPlaying && sprite)
            Destroy(sprite);
    }

    void Spawn() {
        child = Instantiate(spawnType, transform.position, Quaternion.identity) as GameObject;
        // Every object under the new child receives Turn, which TurnipActor uses to set its walk
        // direction and facing.
        child.BroadcastMessage("Turn", spawnDirection);
    }

    void Update() {
        if (spawnType != null) {
            SpriteRenderer renderer = GetComponent<SpriteRenderer>();

            if (renderer != null) {
                gameObject.name = spawnType.name + " Spawner";
                renderer.sprite = spawnType.GetComponent<SpriteRenderer>().sprite;
                renderer.color = new Color32(255, 255, 255, 128);
            }
        }
    }

    void FixedUpdate() {
        GameObject player = GameDictionary.fran;
        // When Fran's x equals the spawner's, the previous direction is kept.
        if (player.transform.position.x < transform.position.x) {
            spawnDirection = Vector2.left;
        } else if (player.transform.position.x > transform.position.x) {
            spawnDirection = Vector2.right;
        }
    }

    void OnCameraEnter() {
        // A destroyed child compares equal to null, so a new one spawns only after the last one is
        // gone.
        if (child == null)
            Spawn();
    }

    void OnDrawGizmos() {
        if (spawnType != null) {
            Sprite sprite = spawnType.GetComponent<SpriteRenderer>().sprite;
            Gizmos.color = new Color32(255, 128, 128, 255);
            Gizmos.DrawWireCube(transform.position, sprite.bounds.max - sprite.bounds.min);
            Gizmos.DrawIcon(transform.position, "Spawner.png", true);
            Gizmos.color = new Color32(255, 64, 64, 255);
            Gizmos.DrawLine(transform.position, transform.position + (Vector3)spawnDirection);
        }
    }
}
