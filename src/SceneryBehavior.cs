/*
 * Shows the sprite only while the main camera is within 10 units of this object, rechecked every
 * frame.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SceneryBehavior : MonoBehaviour
{
    SpriteRenderer sprite;

    void Awake()
    {
        this.gameObject.isStatic = true;
        this.sprite = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        // Vector2 distance ignores the z offset.
        sprite.enabled = (Vector2.Distance(transform.position, Camera.main.transform.position) <= 10);
    }
}
