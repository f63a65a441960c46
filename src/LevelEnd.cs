/*
 * On wake, fades the child PixelGradient in ten steps over two seconds, with alpha 0, 0.1 and so
 * on up to 0.9, then sets it to 1 and loads the Concept scene.
 */
using UnityEngine;
using System.Collections;

public class LevelEnd : MonoBehaviour {

    void Awake() {
        StartCoroutine(FadeFromLevel());
    }

    IEnumerator FadeFromLevel() {
        PixelGradient fadeout = GetComponentInChildren<PixelGradient>();

        float steps = 10f;
        float seconds = 2f;
        for (float i = 0; i < steps; i++) {
            fadeout.SendMessage("SetAlpha", i/steps);
            yield return new WaitForSeconds(seconds/steps);
            Debug.Log("Step");
        }
        fadeout.SendMessage("SetAlpha", 1f);

        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel("Concept");
    }
}
