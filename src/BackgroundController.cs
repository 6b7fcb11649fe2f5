using UnityEngine;

/// <summary>
/// The game background (game_background).
/// </summary>
public class BackgroundController : MonoBehaviour
{
    public GameObject background1_1;
    public GameObject background1_2;
}
