/*
 * Runs a timed magnet bonus. Start links the animation clip, the player's PlayerController and the
 * GameController, and loads the countdown from MagnetDuration. Update calls Break when time runs
 * out or the player stops using the magnet. Break switches the clip to the broken sequence, and
 * the clip's stop event then destroys the object. OnDestroy resets the player's magnet flag and
 * empties the coin list.
 */
using GAF.Core;
using UnityEngine;
using GAFInternal.Core;

public class BonusMagnetController : MonoBehaviour
{
    public GameObject prefabDead;
    public bool isMagnet;
    public float magnetBonusTimer;

    public AudioClip magnetOffSound;

    GAFMovieClip _clip;
    GameObject playerObject;
    PlayerController _player;
    GameObject gameCanvas;
    GameController _gc;

    void Start()
    {
        // on_stop_play fires for every sequence, so StopPlayAnim filters by name, while the
        // trigger calls EndMagnet once playback reaches the given frame.
        _clip = this.GetComponentInChildren<GAFMovieClip>();
        _clip.setSequence("idle", true);
        _clip.on_stop_play += StopPlayAnim;
        _clip.addTrigger(EndMagnet, 61u);

        // Both lookups go by object name, so if either object is missing, GetComponent is called
        // on null and Start throws.
        playerObject = GameObject.Find("game_player");
        _player = playerObject.GetComponent<PlayerController>();

        gameCanvas = GameObject.Find("canvas_game_2");
        _gc = gameCanvas.GetComponent<GameController>();

        isMagnet = true;
        magnetBonusTimer = _gc.MagnetDuration;
    }

    void Update()
    {
        if (_player.isUsingMagnet && isMagnet)
        {
            // Counts down only while both the player and this magnet report active; Break clears
            // isMagnet, so the broken sequence is started once and plays to its end.
            magnetBonusTimer -= Time.deltaTime;
            // Example: with 0.01 left and a 0.02 frame, the timer reaches -0.01, Break runs and
            // the value is clamped to 0.
            if (magnetBonusTimer <= 0)
            {
                Break();
                magnetBonusTimer = 0;
            }
        }

        // Covers the player losing the magnet for another reason; Break runs once, then the broken
        // sequence stops and the object is destroyed.
        if (!_player.isUsingMagnet && isMagnet)
        {
            Break();
        }
    }

    void OnDestroy()
    {
        isMagnet = false;

        // Unity's bool check also skips a player or controller that has already been destroyed.
        if (_player)
            _player.isUsingMagnet = false;

        if (_gc && _gc.coins.Count != 0)
        {
            _gc.coins.Clear();
        }

    }
    void StopPlayAnim(IGAFMovieClip clip)
    {
        uint currentSequence = clip.getCurrentSequenceIndex();
        string sequenceName = clip.sequenceIndexToName(currentSequence);
        // Only the end of the broken sequence removes the object.
        if (sequenceName.CompareTo("broken") == 0)
        {
            Destroy(this.gameObject);
        }
    }

    public void MoveRightLeft()
    {
    }

    public void Break()
    {
        isMagnet = false;
        _clip.setSequence("broken", true);
    }

    void EndMagnet(GAFBaseClip clip)
    {
        Singleton<SoundManager>.Instance.StopSoundLoop();
        Singleton<SoundManager>.Instance.PlaySound(magnetOffSound);
    }

    void DisplayParticles()
    {
        ExploseMagnet(DeadType.Magnet, 1, 1200, 1000, 600, 0);
        ExploseMagnet(DeadType.Magnet, 1, 1200, 1000, 800, 1);
        ExploseMagnet(DeadType.Magnet, -1, 1500, 2000, 800, 1);
        ExploseMagnet(DeadType.Magnet, -1, 1500, 2000, 600, 2);
    }

    void ExploseMagnet(DeadType deadType, int sens, int dx, int dy, int dr, int id)
    {
        // Pieces go under the grandparent rather than under this object, so they outlive its
        // Destroy; a transform without a parent makes this line throw.
        GameObject dead = (GameObject)Instantiate(prefabDead);
        DeadController deadController = dead.GetComponentInChildren<DeadController>();
        dead.transform.position = this.gameObject.transform.position;
        dead.transform.parent = this.transform.parent.parent;
        deadController.InitWithValues(deadType, sens, dx, dy, dr, id);
    }
}
