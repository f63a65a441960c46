/*
 * Each frame the configured button goes down, runs LevelSystem.TransitionTo(sceneName) as a
 * coroutine on this object.
 */
using UnityEngine;

public class TransitionOnButton : MonoBehaviour
{
    [SerializeField]
    string sceneName;

    [SerializeField]
    string buttonName = "Attack";

    void Update()
    {
        if (Input.GetButtonDown(buttonName))
        {
            StartCoroutine(LevelSystem.TransitionTo(sceneName));
        }
    }
}
