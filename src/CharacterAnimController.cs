using UnityEngine;

/// <summary>
/// The player's animated character.
/// </summary>
public class CharacterAnimController : MonoBehaviour
{
}
