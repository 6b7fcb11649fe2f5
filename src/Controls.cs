using UnityEngine;

/// <summary>
/// One game control button (up, down, left, right).
/// </summary>
public class Controls : MonoBehaviour
{
    public bool IsLocked { get; set; }
    public bool IsLockedForTuto { get; set; }
    public bool IsInGame { get; set; }
}
