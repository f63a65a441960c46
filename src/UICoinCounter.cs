using UnityEngine;
using UnityEngine.UI;

[RequireComponent (typeof (Text))]
[ExecuteInEditMode]
public class UICoinCounter : MonoBehaviour {

    Text displayText;
    FranActor fran;

    void Awake() {
        displayText = GetComponent<Text>();
        displayText.text = "00";

        fran = FindObjectOfType<FranActor>();
        if(fran == null)
            Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update () {
        // Without Fran, Destroy waits for the frame's end, and edit mode refuses it.
        if (fran == null)
            return;
        // The format pads to two digits, so 7 shows as 07 and 123 stays 123.
        displayText.text = string.Format("{0:00}", fran.coins);
	}
}
