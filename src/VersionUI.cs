using UnityEngine;

public class VersionUI : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs ValoresGlobales to exist before this Start runs; displays text such as "v 1.3".
		GetComponent<UnityEngine.UI.Text> ().text = "v "+ValoresGlobales.instance.GetVersion ();
	}
	
}
