using UnityEngine;
using System.Collections;

public class LevelBegin : MonoBehaviour {
    void Awake() {
        // Start the level effect!
        StartCoroutine(LevelSystem.StartLevel());
    }

    /// <summary>
    /// Loading GameOver waits until LevelSystem.EndLevel has finished.
    /// </summary>
    IEnumerator Finish() {
        yield return StartCoroutine(LevelSystem.EndLevel());
        Application.LoadLevel("GameOver");
    }

    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update() {
        // Pausing is toggled here, so it works only while a LevelBegin is in the scene.
        if (Input.GetButtonDown("Pause")) {
            GameDictionary.TogglePause();
        }
    }
}
