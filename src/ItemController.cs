using UnityEngine;

/// <summary>
/// One spawned item: a creature, a coin or a bonus crossing the screen.
/// </summary>
public class ItemController : MonoBehaviour
{
    public ItemType ItemType { get; private set; }
    public bool IsFinished { get; private set; }
    public bool IsCollected { get; private set; }
    public bool IsMoving { get; set; }
    public bool IsTutorial { get; set; }

    public void Initialization(ItemType type, ItemDirection direction, int line, int position, int speed)
    {
        throw new System.NotImplementedException();
    }

    public void Break(bool collected)
    {
        throw new System.NotImplementedException();
    }
}
