/*
 * Shows an opacity level by picking one sprite from alphaValues for a tiled image. SetAlpha
 * updates the choice, and in the editor Update keeps it matching the inspector value.
 */
using UnityEngine;
using UI = UnityEngine.UI;

[RequireComponent(typeof(UI.Image))]
[ExecuteInEditMode]
public class PixelGradient : MonoBehaviour {
    float prev_alpha;
    [SerializeField, Range(0,1)]
    float alpha;

    float alpha_step;

    UI.Image img;

    [SerializeField]
    Sprite[] alphaValues;

    void Awake() {
        img = GetComponent<UI.Image>();
        img.type = UI.Image.Type.Tiled;

        alpha_step = 1f/(alphaValues.Length-1);

        img.sprite = alphaValues[DefuzzAlpha(alpha)];
    }

    void Update() {
        if (!Application.isPlaying) {
            SetAlpha(alpha);
        }
    }

    // Set the alpha, and get the appropriate sprite
    void SetAlpha(float new_alpha) {
        prev_alpha = alpha;
        alpha = new_alpha;
        img.sprite = alphaValues[DefuzzAlpha(alpha)];
    }

    // Alpha into range of array
    int DefuzzAlpha(float alpha) {
        if (alpha >= 1f)
            return alphaValues.Length-1;
        // With five sprites the step is 0.25, so alpha 0.6 gives floor(2.4), which is index 2;
        // values of 1 or more take the last index.
        return Mathf.FloorToInt(alpha/alpha_step);
    }
}
