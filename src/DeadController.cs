using UnityEngine;

/// <summary>
/// The remains of a creature killed by a shield or a magnet.
/// </summary>
public class DeadController : MonoBehaviour
{
    public void InitWithValues(DeadType deadType, int sens, int dx, int dy, int dr, int id)
    {
        throw new System.NotImplementedException();
    }
}
