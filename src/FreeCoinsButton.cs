/*
 * Sets its label on every enable: a fixed "+50" when isValue is true, otherwise the localized
 * lower-case free text.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeCoinsButton : MonoBehaviour {

	public Text label;
	public bool isValue;

	private void OnEnable () {
		if (isValue) {
			label.text = "+" + 50;
		} else {
			label.text = Localization.GetText ("ui.shopFree").ToLower ();
		}
	}
}
