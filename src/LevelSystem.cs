using UnityEngine;
using System.Collections;

public static class LevelSystem {
    //level start animation + gameplay on again
    public static IEnumerator StartLevel()
    {
        //lock fran actions
        foreach (FranActor actor in Object.FindObjectsOfType<FranActor>())
            actor.enabled = false;

        //fade-in screen
        PixelGradient fadeout = GameObject.Find("UI").GetComponentInChildren<PixelGradient>();
        float steps = 10;
        float seconds = 2f;
        // Alpha goes 1.0, 0.9 … 0.1, one step every 0.2 seconds, so the fade lasts 2 seconds.
        for (float i = steps; i > 0; i--) {
            fadeout.SendMessage("SetAlpha", i / steps);
            yield return new WaitForSeconds(seconds / steps);
        }
        //UI cleanup
        fadeout.SendMessage("SetAlpha", 0f);
        GameObject centerText = GameObject.Find("UI").transform.FindChild("CenterText").gameObject;
        centerText.SetActive(false);
        
        //gameplay on
        foreach (FranActor actor in Object.FindObjectsOfType<FranActor>())
            actor.enabled = true;
    }

    //level end animation + gameplay off + level loading
    public static IEnumerator EndLevel()
    {
        //lock fran actions
        foreach (FranActor actor in Object.FindObjectsOfType<FranActor>())
            actor.enabled = false;

        //fade-out screen
        PixelGradient fadeout = GameObject.Find("UI").GetComponentInChildren<PixelGradient>();
        float steps = 10;
        float seconds = 2f;
        // Alpha goes 0.0 … 0.9 over 2 seconds; the loop never reaches 1.
        for (float i = 0; i < steps; i++)
        {
            fadeout.SendMessage("SetAlpha", i / steps);
            yield return new WaitForSeconds(seconds / steps);
        }
        fadeout.SendMessage("SetAlpha", 1f); //fully faded out

        //cleanup so that new sequence starts quickly
        foreach (FranActor actor in Object.FindObjectsOfType<FranActor>())
            actor.enabled = true;
    }

    /// <summary>
    /// The object running this coroutine must survive the scene load, or StartLevel never runs in
    /// the new level.
    /// </summary>
    public static IEnumerator TransitionTo(string next)
    {
        yield return EndLevel();
        Application.LoadLevel(next);
        yield return StartLevel();
    }
}
