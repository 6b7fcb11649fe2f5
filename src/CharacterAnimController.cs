using GAF.Core;
using UnityEngine;

/// <summary>
/// The player's animated character (a child of game_player): plays the sequence of the player's
/// state, "idle", "jump", "stomp" or "dead", and faces left or right.
/// </summary>
public class CharacterAnimController : MonoBehaviour
{
    public void Play(string sequence)
    {
        GetComponentInChildren<GAFMovieClip>().setSequence(sequence, true);
    }

    public void Face(int direction)
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3((direction < 0 ? -1 : 1) * Mathf.Abs(scale.x), scale.y, scale.z);
    }
}
