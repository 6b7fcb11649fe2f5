using UnityEngine;

/// <summary>
/// One of the supports the player stands on; it can warn, disappear and come back.
/// </summary>
public class SupportController : MonoBehaviour
{
    public void Warning()
    {
        throw new System.NotImplementedException();
    }

    public void Hide()
    {
        throw new System.NotImplementedException();
    }

    public void Display(bool animated)
    {
        throw new System.NotImplementedException();
    }
}
