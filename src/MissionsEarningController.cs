/*
 * Plays the mission-earning sounds through the SoundManager singleton, one clip per method. The
 * shake clip loops until StopSound5 stops it.
 */
using UnityEngine;

public class MissionsEarningController : MonoBehaviour {
    public AudioClip popBadgeSound;
    public AudioClip popLevelSound;
    public AudioClip moveSound;
    public AudioClip collectSound;
    public AudioClip shakeSound;

	void Start () 
	{
	
	}

	public void PlaySound1 () 
    {
        Singleton<SoundManager>.Instance.PlaySound (popBadgeSound);
    }
    public void PlaySound2 ()
    {
        Singleton<SoundManager>.Instance.PlaySound (popLevelSound);
    }
    public void PlaySound3 ()
    {
        Singleton<SoundManager>.Instance.PlaySound (moveSound);
    }
    public void PlaySound4 ()
    {
        Singleton<SoundManager>.Instance.PlaySound (collectSound);
    }
    public void PlaySound5 ()
    {
        Singleton<SoundManager>.Instance.PlaySoundLoop (shakeSound);
    }
    public void StopSound5 ()
    {
        Singleton<SoundManager>.Instance.StopSoundLoop ();
    }
}
