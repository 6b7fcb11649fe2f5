/*
 * Drives the options screen. Music, sound, language, step-by-step tutorial and controls settings
 * are toggled and saved in PlayerPrefs, and each button's sprite is swapped to show its state.
 * OnEnable re-applies the saved mute states and button sprites and returns the tutorial carousel
 * to its first page. Start, which Unity runs after the first OnEnable, builds the carousel from
 * sprites in Resources and depends on the _scrollSnap that OnEnable sets. Reaching the carousel's
 * last page sends one analytics event.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class OptionsController : MonoBehaviour 
{
    public GameObject tutoComponentPrefab;
    public GameObject tutoPanel;
    public GameObject tutoPanelContent;

	public Text title;
	public Button btMusic;
	public Button btSound;
	public Button btLang;
	public Button btTutoGame;
	public Button btRestore;
    public Button btControls;

    public Text version;

	private ArrayList _tutoDescriptions;

    private ScrollRectSnap _scrollSnap;
	private HelperTexts _helperTextsTuto;

	#region methods

    void Start()
    {
        CreateTuto();
        UpdateTexts();

        _scrollSnap.pagination.onLastPage += OnTutorialComplete;
    }

	void OnEnable()
	{
        // musique
		int musicValue = PlayerPrefs.GetInt("ppKeyMusic");
        // A saved 0 means muted. A missing key also reads as 0, so music stays muted until it is
        // toggled.
        Singleton<SoundManager>.Instance.SetMusicMute(musicValue == 0?true:false);
        UpdateButton(btMusic, musicValue == 0?"off":"on");

        // sons
        int soundsValue = PlayerPrefs.GetInt("ppKeySound");
        Singleton<SoundManager>.Instance.SetSoundMute(soundsValue == 0?true:false);
        UpdateButton(btSound, soundsValue == 0?"off":"on");

        // language
        UpdateButton (btLang, PlayerPrefs.GetString("ppKeyLanguage").ToLower ());

        // tuto game step by step
        int tuto = PlayerPrefs.GetInt("ppKeyTutoStepByStep", 1);
        // Unlike music and sound, a missing key reads as 1 here, so the tutorial shows as on.
        UpdateButton(btTutoGame, tuto == 0 ? "off" : "on");

        _scrollSnap = tutoPanel.GetComponent<ScrollRectSnap>();
        _scrollSnap.GoToComponentId(0);
	}

	// handle options

	public void MusicClicked()
	{
		// Turns 1 into 0 and anything else, including a missing key, into 1.
		int musicValue = PlayerPrefs.GetInt("ppKeyMusic") == 1 ? 0 : 1;

		PlayerPrefs.SetInt("ppKeyMusic", musicValue);
		Singleton<SoundManager>.Instance.SetMusicMute(musicValue==0?true:false);
		UpdateButton(btMusic, musicValue == 0?"off":"on");
	}

	public void SoundClicked()
	{
		int soundsValue = PlayerPrefs.GetInt("ppKeySound") == 1 ? 0 : 1;

		PlayerPrefs.SetInt("ppKeySound", soundsValue);
        Singleton<SoundManager>.Instance.SetSoundMute(soundsValue == 0?true:false);
		UpdateButton(btSound, soundsValue == 0?"off":"on");
	}

	public void LangClicked()
	{
		string actualLanguage = PlayerPrefs.GetString("ppKeyLanguage");
		int numLanguages = Constants.enableLanguages.Length;

        for (int index = 0; index < numLanguages; index ++)
		{
            string language = Constants.enableLanguages[index].ToString();

            if (language.Equals(actualLanguage))
            {
                // Moves to the next enabled language, wrapping from the last back to the first. If
                // the saved language isn't in the list, nothing changes.
                if ((index = index + 1) >= numLanguages) index = 0;
                
                PlayerPrefs.SetString("ppKeyLanguage", Constants.enableLanguages[index].ToString());
                UpdateButton(btLang, PlayerPrefs.GetString("ppKeyLanguage").ToLower());
                break;
            }
		}

		// translations
		Localization.Synchronize ();

		// Texts are refreshed after Localization.Synchronize so that they use the new language.
		UpdateTexts ();

        // tuto
        if(_helperTextsTuto)
			_helperTextsTuto.UpdateAllTexts();
	}

    public void TutoGameClicked()
    {
        int tuto = PlayerPrefs.GetInt("ppKeyTutoStepByStep", 1) == 1 ? 0 : 1;
        PlayerPrefs.SetInt("ppKeyTutoStepByStep", tuto);

        UpdateButton(btTutoGame, tuto == 0 ? "off" : "on");
    }

    public void ControlsGameClicked()
    {
        // Toggles between 0 and 1, starting from the game's default, 1, when unset.
        bool isNewControls = PlayerPrefs.GetInt("ppKeyControls", 1)  == 0?true:false;
        PlayerPrefs.SetInt("ppKeyControls", isNewControls == true?1:0);

        btControls.GetComponentInChildren<Text>().text = Localization.GetText("ui.optionsControls").ToUpper() + " : " + PlayerPrefs.GetInt("ppKeyControls").ToString();
    }

	public void RestoreClicked()
	{}

	// sprites button

	private void UpdateButton(Button bt, string state)
	{
		// Keeps the current sprite name up to and including its last '-' and appends the state, so
		// "bt-music-on" becomes "bt-music-off". A name without '-' becomes just the state, and a
		// name missing from the atlas leaves the image with no sprite.
		Image image = bt.GetComponent<Image>();

		string spriteName = image.sprite.name;
		spriteName = spriteName.Substring(0, spriteName.LastIndexOf("-") + 1) + state;

        Sprite sprite = null;
        HelperAtlas.instance.AllSprites.TryGetValue(spriteName, out sprite);
		image.sprite = sprite;
	}

	// texts

	private void CreateTuto()
	{
		// Makes one page per sprite in ui/images/tuto, each shifted right by its index times 45%
		// of the screen width (0, 450 and 900 px on a 1000 px screen). The pages are handed to the
		// ScrollRectSnap. Each page's text is registered with HelperTexts and also kept for
		// UpdateTexts.
		_tutoDescriptions = new ArrayList ();

        Sprite[] tutosSprites = Resources.LoadAll<Sprite>("ui/images/tuto/");

        if (_helperTextsTuto == null)
            _helperTextsTuto = tutoPanelContent.GetComponent<HelperTexts>();
        _helperTextsTuto.texts = new Text[tutosSprites.Length];

        int index = 0;
        GameObject[] tutos = new GameObject[tutosSprites.Length];
        foreach (Sprite sprite in tutosSprites)
        {
            GameObject obj = Instantiate(tutoComponentPrefab) as GameObject;
            obj.transform.SetParent(tutoPanelContent.transform);

            RectTransform rt = obj.GetComponent<RectTransform>();
            rt.offsetMax = new Vector2(index * (Screen.width * 0.45f), 0);
            rt.offsetMin = new Vector2(index * (Screen.width * 0.45f), 0);
            rt.localScale = Vector3.one;

            Image image = obj.GetComponentInChildren<Image>();
            image.sprite = sprite;

            Text description = obj.GetComponentInChildren<Text>();
            _tutoDescriptions.Add(description);

            tutos.SetValue(obj, index);
            _helperTextsTuto.texts[index] = description;

            index++;
        }

		_helperTextsTuto.UpdateAllTexts();

        ScrollRectSnap srsnap = tutoPanel.GetComponent<ScrollRectSnap>();
        srsnap.InitWithComponents(tutos);
	}

    private void OnTutorialComplete(int page)
    {
        // Pagination clears its callback after firing it, so this runs at most once per carousel.
        HelperGameAnalytics.NewDesignEvent("options:tutoCompleted");
    }

	private void UpdateTexts()
	{
		title.text = Localization.GetText ("ui.optionsTitle").ToUpper ();
		btMusic.GetComponentInChildren<Text>().text = Localization.GetText ("ui.optionsMusic").ToUpper ();
		btSound.GetComponentInChildren<Text>().text = Localization.GetText ("ui.optionsSounds").ToUpper ();
        btLang.GetComponentInChildren<Text>().text = Localization.GetText ("ui.optionsLanguage").ToUpper ();
		btTutoGame.GetComponentInChildren<Text>().text = Localization.GetText ("ui.optionsTuto").ToUpper ();
		btRestore.GetComponentInChildren<Text>().text = Localization.GetText ("ui.optionsRestore").ToUpper ();

		// Descriptions are numbered from 1, in the order in which Resources.LoadAll returned the
		// sprites.
		for (int index = 0; index < _tutoDescriptions.Count; index ++)
		{
			(_tutoDescriptions[index] as Text).text = Localization.GetText ("ui.tutoDescription" + (index + 1)).ToUpper();
		}

		version.text = Localization.GetText ("ui.optionsVersion").ToUpper() + " : " + Application.version;

		GetComponent<HelperTexts> ().UpdateAllTexts ();
	}

	public void ResetClicked()
	{
        // Wipes every saved setting and all progress, then seeds 10000 coins. The scripts read the
        // saved values as the game starts, so it starts again from scene 0, as on the next launch,
        // with the texts of the default language (Localization lives on across scenes).
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("ppKeyCoins", 10000);
        Localization.Synchronize();
        Application.LoadLevel(0);
	}

	#endregion
}
