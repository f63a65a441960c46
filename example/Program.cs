using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: registers the levels and loads "Concept", then reads lines of inputs to hold and a
/// number of frames, runs them and prints one status line. The log goes to standard error.
/// </summary>
public static class Program {
    static readonly Dictionary<string, string> buttons = new Dictionary<string, string> {
        { "jump", "Vertical" }, { "attack", "Attack" }, { "pause", "Pause" }, { "p", "P" }
    };

    public static void Main(string[] args) {
        Levels.Register();
        // Edit mode: build "Level", run one frame and list its objects
        if (Array.IndexOf(args, "--edit") >= 0) {
            Application.isPlaying = false;
            Application.LoadLevel("Level");
            Engine.Frame();
            Engine.Frame();
            foreach (GameObject obj in UnityEngine.Object.FindObjectsOfType<GameObject>())
                Console.WriteLine(obj.name);
            return;
        }
        Application.LoadLevel("Concept");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null) {
            int frames = 1;
            float horizontal = 0;
            List<string> held = new List<string>();
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) {
                if (int.TryParse(word, out int count)) frames = count;
                else if (word == "left") horizontal = -1;
                else if (word == "right") horizontal = 1;
                else if (buttons.TryGetValue(word, out string button)) held.Add(button);
                else Console.Error.WriteLine("Unknown input: " + word);
            }
            Input.SetAxis("Horizontal", horizontal);
            Input.Hold(held.ToArray());
            for (int i = 0; i < frames; i++) Engine.Frame();
            Console.WriteLine(Status());
        }
    }

    // Level, time, moving bodies, active texts and the fade's sprite.
    static string Status() {
        List<string> parts = new List<string> { Application.loadedLevelName, F(Time.time) + "s" };
        foreach (Rigidbody2D body in UnityEngine.Object.FindObjectsOfType<Rigidbody2D>()) {
            PlatformActor actor = body.GetComponent<PlatformActor>();
            Vector3 position = body.transform.position;
            parts.Add(body.name + " (" + F(position.x) + ", " + F(position.y) + ")" + (actor && actor.IsStunned() ? " stunned" : ""));
        }
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            parts.Add(text.name + " " + text.text);
        GameObject fade = GameObject.Find("Fade");
        if (fade) parts.Add(fade.GetComponent<Image>().sprite.name);
        return string.Join(" | ", parts);
    }

    static string F(float value) {
        return value.ToString("F2", CultureInfo.InvariantCulture);
    }
}
