using UnityEngine;

/// <summary>
/// One of the supports the player stands on; it can warn, disappear and come back. A hidden
/// support is an inactive one (GameController.IsSupportIdActive).
/// </summary>
public class SupportController : MonoBehaviour
{
    public void Warning()
    {
        GetComponent<Animator>().SetTrigger("SupportWarning");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the support again, still (a reset) or with its appearing animation.
    /// </summary>
    public void Display(bool animated)
    {
        gameObject.SetActive(true);
        GetComponent<Animator>().SetTrigger(animated ? "SupportAppear" : "SupportIdle");
    }
}
