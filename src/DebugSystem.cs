using UnityEngine;

public class DebugSystem : MonoBehaviour {

	// Use this for initialization
	public void Start () {
		if (Debug.isDebugBuild || Application.isEditor) {
			DontDestroyOnLoad(gameObject);
		}
		else {
			Destroy(gameObject);
		}
	}

	// Update is called once per frame
	public void Update () {

		// Fires on every frame P is held, and captures within one second share a file name.
		if (Input.GetKey(KeyCode.P)) {
			Debug.Log("Screenshot!");
			Application.CaptureScreenshot("Assets/Media/Screenshots/gameplay_sshot" + System.DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".png");
		}
	}
}
