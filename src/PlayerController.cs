using UnityEngine;

/// <summary>
/// The player (game_player): moves, jumps, stomps and attacks the items.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public bool isUsingMagnet;

    public int Score { get; set; }

    public void Reset(bool revive)
    {
        throw new System.NotImplementedException();
    }

    public void MoveLeft(bool isTutorial)
    {
        throw new System.NotImplementedException();
    }

    public void MoveRight(bool isTutorial)
    {
        throw new System.NotImplementedException();
    }

    public void Jump()
    {
        throw new System.NotImplementedException();
    }

    public void Stomp()
    {
        throw new System.NotImplementedException();
    }

    public void Attack(int direction)
    {
        throw new System.NotImplementedException();
    }

    public void AttackCollision(ItemType type, Vector3 position)
    {
        throw new System.NotImplementedException();
    }
}
