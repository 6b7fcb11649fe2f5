/*
 * Plays the reward sound and the opening animation each time it is enabled; LastFrame hides it
 * again.
 */
using UnityEngine;

public class EarningCoinsController : MonoBehaviour
{
    public AudioClip rewardSound;

	void OnEnable()
    {
        Singleton<SoundManager>.Instance.PlaySound(rewardSound);

        GetComponent<Animator>().SetTrigger("MissionsCoinsOpen");
    }
	
	public void LastFrame()
    {
        gameObject.SetActive(false);
    }
}
