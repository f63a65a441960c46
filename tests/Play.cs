using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads the example's levels and holds input as a player would.
/// </summary>
static class Play {
    static Play() {
        Levels.Register();
    }

    public static void Load(string level) {
        Hold(0);
        Application.LoadLevel(level);
        Engine.Frame();
    }

    // "Level" once its fade-in is over and Fran can move.
    public static void Start() {
        Load("Level");
        Run(101);
    }

    public static void Hold(float horizontal, params string[] buttons) {
        Input.SetAxis("Horizontal", horizontal);
        Input.Hold(buttons);
    }

    public static void Run(int frames, float horizontal = 0, params string[] buttons) {
        Hold(horizontal, buttons);
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    // Walks right until the spawner sends a Turnip.
    public static TurnipActor Spawn() {
        Start();
        while (Turnips().Length == 0) Run(1, 1);
        return Turnips()[0];
    }

    // Waits for the Turnip to come near, then jumps over it.
    public static void JumpOver(Transform turnip, float direction) {
        while (Mathf.Abs(turnip.position.x - Fran.position.x) > 3.2f) Run(1);
        Run(1, direction, "Vertical");
        Run(59, direction);
    }

    public static void WalkTo(float x) {
        while (Fran.position.x < x) Run(1, 1);
    }

    public static T Find<T>() where T : Object {
        return Object.FindObjectOfType<T>();
    }

    public static Transform Fran { get { return Find<FranActor>().transform; } }

    public static string Fade() {
        return GameObject.Find("Fade").GetComponent<Image>().sprite.name;
    }

    public static string Text(string name) {
        GameObject obj = GameObject.Find(name);
        return obj ? obj.GetComponent<Text>().text : null;
    }

    public static TurnipActor[] Turnips() {
        return Object.FindObjectsOfType<TurnipActor>();
    }
}
