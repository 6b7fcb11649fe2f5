using UnityEngine;

/// <summary>
/// Horizontal pages that snap one at a time, with their pagination dots.
/// </summary>
public class ScrollRectSnap : MonoBehaviour
{
    public Pagination pagination;

    public void InitWithComponents(GameObject[] components)
    {
        throw new System.NotImplementedException();
    }

    public int GetCurrentComponentId()
    {
        throw new System.NotImplementedException();
    }

    public void GoToComponentId(int id)
    {
        throw new System.NotImplementedException();
    }

    public void MoveToComponentId(int id)
    {
        throw new System.NotImplementedException();
    }
}
