/*
 * Deactivates its GameObject when EndAnimation is called, hiding the coins animation.
 */
using UnityEngine;

public class AnimWinCoinsController : MonoBehaviour
{
	void Start ()
	{
	}

	public void EndAnimation()
	{
		gameObject.SetActive(false);
	}
}
