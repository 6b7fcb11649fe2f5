using UnityEngine;

/// <summary>
/// The game background (game_background). When a game starts it shows the level GameController
/// picked (randLevel 1 to 4, through HelperAtlas.LoadAtlas1 to 4) on background1_1 and
/// background1_2, then keeps the level's effects while the game lasts: the fireflies of level 2,
/// and the weather (rain on levels 1 and 2, snow on 3, candy on 4) while playWeather is on and
/// hideWeather off. The effects are the prefabs rain_env, snow_env, candy_env and firefly_env.
/// </summary>
public class BackgroundController : MonoBehaviour
{
    static readonly string[] _atlases = { "iles_base", "iles_cimetiere", "iles_viking", "iles_candy" };

    public GameObject background1_1;
    public GameObject background1_2;
    public GameObject rainPrefab, snowPrefab, candyPrefab, fireflyPrefab;

    GameController _gc;
    bool _isInGame;
    GameObject _weather;
    GameObject _firefly;

    void Start()
    {
        _gc = GameObject.Find("canvas_game_2").GetComponent<GameController>();
    }

    void Update()
    {
        if (_gc.isEnvironnementController != _isInGame)
        {
            _isInGame = _gc.isEnvironnementController;
            if (_isInGame) ShowLevel(_gc.randLevel);
        }

        int level = _gc.randLevel;
        GameObject weather = level == 3 ? snowPrefab : level == 4 ? candyPrefab : rainPrefab;
        ShowEffect(ref _weather, weather, _isInGame && _gc.playWeather && !_gc.hideWeather);
        ShowEffect(ref _firefly, fireflyPrefab, _isInGame && level == 2);
    }

    void ShowLevel(int level)
    {
        switch (level)
        {
        case 2: HelperAtlas.instance.LoadAtlas2(); break;
        case 3: HelperAtlas.instance.LoadAtlas3(); break;
        case 4: HelperAtlas.instance.LoadAtlas4(); break;
        default: HelperAtlas.instance.LoadAtlas1(); break;
        }
        string atlas = _atlases[level - 1];
        background1_1.GetComponent<SpriteRenderer>().sprite = HelperAtlas.instance.AllBG[atlas + "_0"];
        background1_2.GetComponent<SpriteRenderer>().sprite = HelperAtlas.instance.AllBG[atlas + "_1"];
    }

    void ShowEffect(ref GameObject effect, GameObject prefab, bool show)
    {
        if (show && !effect)
        {
            effect = Instantiate(prefab);
            effect.transform.SetParent(transform);
        }
        else if (!show && effect)
        {
            Destroy(effect);
            effect = null;
        }
    }
}
