using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Horizontal pages that snap one at a time, with their pagination dots. Only the current page is
/// shown; a swipe turns one page.
/// </summary>
public class ScrollRectSnap : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public Pagination pagination;

    private GameObject[] _components;
    private int _currentComponentId;

    /// <summary>
    /// Keeps the pages and shows the page asked for before, if any (else the first).
    /// </summary>
    public void InitWithComponents(GameObject[] components)
    {
        _components = components;
        _currentComponentId = ClampId(_currentComponentId);

        if (pagination) pagination.Initialize(_components.Length, _currentComponentId);

        UpdatePages();
    }

    public int GetCurrentComponentId()
    {
        return _currentComponentId;
    }

    /// <summary>
    /// Before InitWithComponents there are no pages: the id is kept for it.
    /// </summary>
    public void GoToComponentId(int id)
    {
        SelectComponent(id);
    }

    public void MoveToComponentId(int id)
    {
        SelectComponent(id);
    }

    /// <summary>
    /// The pages snap, so nothing follows the finger while it drags.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
    }

    /// <summary>
    /// A drag to the left shows the next page, to the right the previous one, clamped at the ends.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        float dx = eventData.position.x - eventData.pressPosition.x;

        if (dx < 0) MoveToComponentId(_currentComponentId + 1);
        else if (dx > 0) MoveToComponentId(_currentComponentId - 1);
    }

    private void SelectComponent(int id)
    {
        _currentComponentId = ClampId(id);

        if (_components == null) return;

        // Pagination.Initialize has run in InitWithComponents, so Select finds its dots.
        if (pagination) pagination.Select(_currentComponentId);

        UpdatePages();
    }

    private int ClampId(int id)
    {
        if (_components == null) return Mathf.Max(id, 0);
        return Mathf.Clamp(id, 0, Mathf.Max(_components.Length - 1, 0));
    }

    private void UpdatePages()
    {
        for (int i = 0; i < _components.Length; i++)
        {
            if (_components[i]) _components[i].SetActive(i == _currentComponentId);
        }
    }
}
