/*
 * Writes the given name, upper-cased, into the Text on the same object.
 */
using UnityEngine;

public class GameModeController : MonoBehaviour {

	// Use this for initialization
	private void Start () {
	
	}

	public void InitWithName (string name) {
		GetComponent<UnityEngine.UI.Text>().text = name.ToUpper ();
	}
}
