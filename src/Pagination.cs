/*
 * Draws a row of page dots for a carousel and highlights the selected one. Start scales the grid
 * to the screen width, with cells of 1.3% and spacing of 0.4%; at 1920 px that gives 24.96 px dots
 * set 7.68 px apart. Initialize creates the dots and selects the default page. Select puts the old
 * dot back to the default sprite, and on reaching the last page it fires onLastPage once and then
 * clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pagination : MonoBehaviour
{
    public delegate void OnLastPage(int page);
    public OnLastPage onLastPage;

    public GameObject prefab;
    public Material color;
    private Image[] _nav;

    private int _currentSelected;
    
    private void Start ()
    {
        GridLayoutGroup gl = GetComponent<GridLayoutGroup>();

        float w = Screen.currentResolution.width * 0.013f;
        float m = Screen.currentResolution.width * 0.004f;

        gl.cellSize = new Vector2(w, w);
        gl.spacing = new Vector2(m, m);
    }

    public void Initialize (int size, int defaultSelect)
    {
        _nav = new Image[size];

        for (int i = 0; i < size; i++)
        {
            GameObject obj = Instantiate (prefab) as GameObject;
            obj.transform.SetParent (transform);
            _nav[i] = obj.GetComponent<Image> ();

            _nav[i].material = color;
        }

        // The value -1 means nothing is selected, so Select neither returns early nor resets a
        // dot.
        _currentSelected = -1;
        Select (defaultSelect);
    }

    public void Select (int id)
    {
        if (_currentSelected == id)
            return;

        Sprite sprite = null;

        if (_currentSelected >= 0)
        {
            HelperAtlas.instance.AllSprites.TryGetValue("nav-default", out sprite);
            _nav[_currentSelected].sprite = sprite;
        }

        // An out-of-range id highlights nothing, but it is still stored as the current selection.
        if (id >= 0 && id < _nav.Length)
        {
            HelperAtlas.instance.AllSprites.TryGetValue("nav-selected", out sprite);
            _nav[id].sprite = sprite;
        }

        _currentSelected = id;

        if (id == _nav.Length - 1 && onLastPage != null)
        {
            onLastPage (id);
            onLastPage = null;
        }
    }
}
