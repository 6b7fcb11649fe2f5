/*
 * Gives every listed Text the same font size: best fit runs for one frame, then each text is fixed
 * at the smallest size any of them chose.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class HelperTexts : MonoBehaviour
{
	public Text[] texts;

	private void OnEnable()
	{
		UpdateAllTexts();
	}

	public void UpdateAllTexts()
	{
		foreach (Text t in texts)
		{
			t.resizeTextForBestFit = true;
		}
		StartCoroutine(UpdateSizes());
	}

	private IEnumerator UpdateSizes()
	{
		// Waits until layout has run, so fontSizeUsedForBestFit holds this frame's values.
		yield return new WaitForEndOfFrame();

		int minSize = int.MaxValue;
		foreach (Text t in texts)
		{
			if (t.cachedTextGenerator.fontSizeUsedForBestFit < minSize)
			{
				minSize = t.cachedTextGenerator.fontSizeUsedForBestFit;
			}
		}

		foreach (Text t in texts)
		{
			t.resizeTextForBestFit = false;
			t.fontSize = minSize;
		}
	}
}
