/*
 * Announces a newly unlocked feature and sends the player to it. OnEnable fills in generic texts.
 * SetCustomizationMode or SetUpgradeMode then swaps the title, message and icon and rewires the
 * button to open the matching shop through EndGameController. Because OnEnable rewrites the title
 * and message, a mode call has to come after the pop-up is activated.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PopupUnlock : MonoBehaviour {

    public Text title;
    public Text message;
    public Text buttonLabel;
    public Image image;
    public Button button;
    public AudioClip popupSound;
    public EndGameController endGameController;
    private Animator _animator;
    private bool _isAnimClose;

    void Awake() {
        _animator = GetComponent<Animator>();
    }

    void OnEnable() {
        title.text = Localization.GetText("ui.popupUnlockTitle").ToUpper();
        message.text = Localization.GetText("ui.popupUnlockMessage");
        buttonLabel.text = Localization.GetText("ui.popupButtonOk").ToUpper();

        _isAnimClose = false;
        _animator.SetTrigger("PopupUnlockOpen");

        Singleton<SoundManager>.Instance.PlaySound(popupSound);
    }

    public void ClosePopup(bool isAnimated)
    {
        if (isAnimated)
        {
            _isAnimClose = true;
            _animator.SetTrigger("PopupUnlockClose");
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void PopupUnlockFirstFrame()
    {
        // Acts only after an animated close was requested.
        if (_isAnimClose)
        {
            this.gameObject.SetActive(false);
        }
    }

    public void SetCustomizationMode()
    {
        title.text = Localization.GetText("ui.popupUnlockTitleCusto").ToUpper();
        message.text = Localization.GetText("ui.popupUnlockMessageCusto");
        Sprite sprite = null;
        // If the atlas has no sprite with this name, the image is set to null.
        HelperAtlas.instance.AllSprites.TryGetValue("octopus-ico", out sprite);
        image.sprite = sprite;
        // RemoveAllListeners drops only listeners added from code, so repeated mode calls do not
        // stack handlers; listeners assigned in the Inspector stay.
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            // The method is named by a string, so renaming GoToSkinShop on EndGameController
            // breaks this without a compile error.
            endGameController.Invoke("GoToSkinShop", 0.0f);
        });
    }

    public void SetUpgradeMode()
    {
        title.text = Localization.GetText("ui.popupUnlockTitleUpgrade").ToUpper();
        message.text = Localization.GetText("ui.popupUnlockMessageUpgrade");
        Sprite sprite = null;
        HelperAtlas.instance.AllSprites.TryGetValue("upgrade-icon-2", out sprite);
        image.sprite = sprite;
        button.onClick.RemoveAllListeners();
        button.onClick.AddListener(() => {
            // Same string-based call as above, here to GoToUpgradeShop.
            endGameController.Invoke("GoToUpgradeShop", 0.0f);
        });
    }

}
