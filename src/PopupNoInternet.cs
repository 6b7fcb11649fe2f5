/*
 * Shows a localized no-internet notice with an OK button. It fires the "PopupQuitConfirmOpen" and
 * "PopupQuitConfirmClose" triggers, so its Animator must define them. An animated close ends with
 * PopupQuitFirstFrame disabling the object.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PopupNoInternet : MonoBehaviour {

    public Text title;
    public Text message;
    public Text okButton;
    public AudioClip popupSound;
    private Animator _animator;
    private bool _isAnimClose;

    void Awake() {
		_animator = GetComponent<Animator>();
	}

	void OnEnable() {
		title.text = Localization.GetText("ui.popupNoInternetTitle").ToUpper();
        message.text = Localization.GetText("ui.popupNoInternetMessage");
        okButton.text = Localization.GetText("ui.popupButtonOk").ToUpper();

		_isAnimClose = false;
		_animator.SetTrigger("PopupQuitConfirmOpen");

		Singleton<SoundManager>.Instance.PlaySound(popupSound);
	}

	public void ClosePopup(bool isAnimated) {
        if (isAnimated) {
            _isAnimClose = true;
            _animator.SetTrigger("PopupQuitConfirmClose");
        }
        else {
			this.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing unless a close was requested, so calls during the open animation leave the
    /// pop-up shown.
    /// </summary>
    public void PopupQuitFirstFrame() {
        if (_isAnimClose) {
            this.gameObject.SetActive(false);
        }
    }
}
