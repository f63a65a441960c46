/*
 * Shows the current local time as hours and minutes in the attached Text every frame, including in
 * edit mode.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[RequireComponent (typeof (Text))]
[ExecuteInEditMode]
public class UIClock : MonoBehaviour {

    Text text;

    void Awake() {
        text = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update () {
        text.text = DateTime.Now.ToString("HH:mm");
    }
}
