/*
 * Keeps a static list of actor GameObjects, remembers the one holding a FranActor, and toggles
 * pause for them. AddActor creates the list on first use; TogglePause messages each actor, flips
 * the flag, then shows a PAUSE label.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI; 

public static class GameDictionary {

    public static GameObject fran;
    private static ArrayList actors;
    private static bool paused;

    public static void Initialize() {
        actors = new ArrayList();
        paused = false;
    }

    public static void AddActor(GameObject me) {
        if(actors == null)
            Initialize();

        actors.Add(me);
        if(me.GetComponent<FranActor>() != null)
            fran = me; 
    }

    public static void RemoveActor(GameObject me) {
        if(actors == null)
            return;

        if(actors.Contains(me))
            actors.Remove(me);
        
    }

    public static void TogglePause() {
        // Each actor gets the flag's value from before the flip, so the first call sends false.
        foreach(GameObject actor in actors)
            actor.BroadcastMessage("Pause", paused);
        paused = !paused;

        //SHOW UI
        GameObject centerText = GameObject.Find("UI").transform.FindChild("CenterText").gameObject;
        centerText.SetActive(paused);
        centerText.GetComponent<Text>().text = "PAUSE";
    }
}
