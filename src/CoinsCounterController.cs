/*
 * Shows the saved coin total in the menu and animates it toward each new value. OnEnable reloads
 * the total from PlayerPrefs and subscribes AddCoins to EventManager once. AddCoins changes the
 * total, clamps it and saves it, and Update then eases the shown number from the old total to the
 * new one over half a second.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsCounterController : MonoBehaviour
{
    private const float COINS_ANIM_DURATION = 0.5f;

    public Text textCoins;
    public Image icon;
    public Material material;

    private MenuController _menu;

    private int _coins;
    private int _displayedCoins;
    private int _lastDisplayedCoins;
    private float _coinsAnimTimer;

    private bool _isInitialized;

    void Awake()
    {
        // Seeds a starting balance of 200 the first time, before OnEnable reads the key.
        if (!PlayerPrefs.HasKey("ppKeyCoins"))
        {
            PlayerPrefs.SetInt("ppKeyCoins", 200);
        }
    }

    // Use this for initialization
    void Start()
    {
        _menu = GameObject.Find("canvas_ui_menu").GetComponent<MenuController>();

        Image image = this.GetComponent<Image>();
        image.material = material;

        textCoins.material = material;
    }

    void OnEnable()
    {
        if (PlayerPrefs.HasKey("ppKeyCoins"))
            _coins = PlayerPrefs.GetInt("ppKeyCoins");
        else
        {
            _coins = 0;
            PlayerPrefs.SetInt("ppKeyCoins", _coins);
        }

        _displayedCoins = _lastDisplayedCoins = _coins;

        UpdateText();

        // The flag keeps a second enable from adding AddCoins to the event again, so each change
        // is counted once.
        if (!_isInitialized)
        {
            EventManager.OnUpdateCoin += AddCoins;
        }

        _isInitialized = true;
    }

    // A new scene (a reset starts the game again) brings its own counter: this one stops counting.
    void OnDestroy()
    {
        EventManager.OnUpdateCoin -= AddCoins;
    }

	// Update is called once per frame
	void Update ()
    {
        // Animation
        if(_displayedCoins != _coins)
        {
            _coinsAnimTimer += Time.deltaTime;

            // Mathf.Lerp clamps t to 0..1, so once half a second has passed the display lands
            // exactly on _coins and the loop stops; for example, going from 100 to 150 shows 125
            // after 0.25 s.
            float t = _coinsAnimTimer / COINS_ANIM_DURATION;

            _displayedCoins = Mathf.RoundToInt(Mathf.Lerp(_lastDisplayedCoins, _coins, t));

            UpdateText();
        }
	}

    void AddCoins(int value, bool updatePlayfab, UpdateCoinType type)
    {
        _coinsAnimTimer = 0;
        // The animation restarts from the previous total, not from the number currently shown.
        _lastDisplayedCoins = _coins;

        _coins += value;

        // The total is floored at zero before it is saved.
        if (_coins < 0) _coins = 0;

        // Update player prefs
        PlayerPrefs.SetInt("ppKeyCoins", _coins);

        // Only negative changes are logged as spending, as the amount spent (as EventManager
        // reports sinks).
        if (value < 0)
        {
            Singleton<HelperFacebookTracking>.Instance.LogSpentCredits(Mathf.Abs(value), type.ToString());

            HelperTune.SpentCredits(Mathf.Abs(value), type.ToString());
        }
    }

    public void OpenShop(int shopId)
    {
        if (_menu.IsNavigationEnable())
        {
            _menu.CoinsClicked();
        }
    }

    void UpdateText()
    {
        textCoins.text = Utils.FormatInt(_displayedCoins);
    }
}
