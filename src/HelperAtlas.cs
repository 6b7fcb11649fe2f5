/*
 * Keeps sprite lookups keyed by sprite name. The GUI table is filled once in Awake by the first
 * instance, from two atlas sheets. The background table is replaced by each LoadAtlas method with
 * one themed sheet, after the previous theme's sprites are unloaded. Callers read both tables
 * through the properties, and AllBG is null until some LoadAtlas method has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelperAtlas : MonoBehaviour
{
    public static HelperAtlas instance;
    private Dictionary<string, Sprite> _sprites;
    private Dictionary<string, Sprite> _bg;

    public Dictionary<string, Sprite> AllSprites
    {
        get { return _sprites; }
    }

    public Dictionary<string, Sprite> AllBG
    {
        get { return _bg; }
    }

    void Awake()
    {
        // Only the first instance sets instance and loads GUI sprites; later instances stay alive
        // with null lookups.
        if (instance == null)
        {
           
        instance = this;
        Sprite[] gui = Resources.LoadAll<Sprite>("atlas/gui atlas");
        _sprites = new Dictionary<string, Sprite>();
        foreach (Sprite t in gui)
        {
            // Dictionary.Add throws on a duplicate key, so the two GUI sheets must not share
            // sprite names.
            _sprites.Add(t.name, t);
        }

        gui = Resources.LoadAll<Sprite>("atlas/gui atlas2");
        foreach (Sprite t in gui)
        {
            _sprites.Add(t.name, t);
        }
        }
    }

    public void LoadAtlas1()
    {
        // Unloads the previous theme's sprites before the table is replaced by a new dictionary.
        UnloadAtlasAsset();
        Sprite[] bg = Resources.LoadAll<Sprite>("game/images/backgrounds/normalBG/iles_base");

        _bg = new Dictionary<string, Sprite>();
        foreach (Sprite t in bg)
        {
            _bg.Add(t.name, t);
        }
    }

    public void LoadAtlas2()
    {
        UnloadAtlasAsset();
        Sprite[] bg = Resources.LoadAll<Sprite>("game/images/backgrounds/graveyardBG/iles_cimetiere");

        _bg = new Dictionary<string, Sprite>();
        foreach (Sprite t in bg)
        {
            _bg.Add(t.name, t);
        }
    }

    public void LoadAtlas3()
    {
        UnloadAtlasAsset();
        Sprite[] bg = Resources.LoadAll<Sprite>("game/images/backgrounds/vikingBG/iles_viking");

        _bg = new Dictionary<string, Sprite>();
        foreach (Sprite t in bg)
        {
            _bg.Add(t.name, t);
        }
    }

    public void LoadAtlas4()
    {
        UnloadAtlasAsset();
        Sprite[] bg = Resources.LoadAll<Sprite>("game/images/backgrounds/candyBG/iles_candy");

        _bg = new Dictionary<string, Sprite>();
        foreach (Sprite t in bg)
        {
            _bg.Add(t.name, t);
        }
    }

    /// <summary>
    /// Does nothing before the first load; afterwards calls Resources.UnloadAsset on every sprite
    /// in the current background table and leaves the table itself in place.
    /// </summary>
    private void UnloadAtlasAsset()
    {
        if (_bg != null)
        {
            foreach (var cachedSprite in _bg.Values)
            {
                Resources.UnloadAsset(cachedSprite);
            }
        }
    }
}
