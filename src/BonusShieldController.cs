/*
 * Plays a shield bonus animation. Start runs the collect sequence, and StopPlayAnim switches to
 * idle when collect ends. Break plays the broken sequence, stops the second sound loop and plays
 * the switch-off sound, then spawns four debris pieces 0.15 seconds later. When broken ends, the
 * object is destroyed.
 */
using GAF.Core;
using UnityEngine;
using GAFInternal.Core;

public class BonusShieldController : MonoBehaviour
{
    public GameObject prefabDead;
    public AudioClip shieldOffSound;

    GAFMovieClip _clip;

    void Start()
    {
        _clip = this.GetComponentInChildren<GAFMovieClip>();
        _clip.setSequence("collect", true);
        _clip.on_stop_play += StopPlayAnim;
    }

    void StopPlayAnim(IGAFMovieClip clip)
    {
        uint currentSequence = clip.getCurrentSequenceIndex();
        string sequenceName = clip.sequenceIndexToName(currentSequence);
        if (sequenceName.CompareTo("collect") == 0)
        {
            clip.setSequence("idle", true);
        }
        else if (sequenceName.CompareTo("broken") == 0)
        {
            Destroy(this.gameObject);
        }
    }

    public void MoveRightLeft()
    {
    }

    public void Break()
    {
        _clip.setSequence("broken", true);
        // Invoke finds DisplayParticles by name, so renaming that method stops the debris without
        // a compile error.
        this.Invoke("DisplayParticles", 0.15f);
        Singleton<SoundManager>.Instance.StopSoundLoop2();
        Singleton<SoundManager>.Instance.PlaySound(shieldOffSound);
    }


    void DisplayParticles()
    {      
        // Each call spawns one piece at the shield's position, with its own direction sign and
        // values passed on to DeadController.InitWithValues.
        ExploseShield(DeadType.Shield, 1, 1200, 1000, 600, 0);
        ExploseShield(DeadType.Shield, 1, 1200, 1000, 800, 1);
        ExploseShield(DeadType.Shield, -1, 1500, 2000, 800, 1);
        ExploseShield(DeadType.Shield, -1, 1500, 2000, 600, 2);
    }

    void ExploseShield(DeadType deadType, int sens, int dx, int dy, int dr, int id)
    {
        GameObject dead = (GameObject)Instantiate(prefabDead);
        DeadController deadController = dead.GetComponentInChildren<DeadController>();
        dead.transform.position = this.gameObject.transform.position;
        // Parenting to the grandparent keeps the pieces alive after the broken sequence destroys
        // this object.
        dead.transform.parent = this.transform.parent.parent;
        deadController.InitWithValues(deadType, sens, dx, dy, dr, id);
    }
}
