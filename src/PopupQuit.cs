/*
 * Asks the player to confirm quitting, with the localized title, message and yes/no labels set on
 * each enable. The pause panel closes it without animation on confirm and with animation on
 * cancel. An animated close only takes effect when PopupQuitFirstFrame runs after the
 * "PopupQuitConfirmClose" trigger.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PopupQuit : MonoBehaviour {

    public Text title;
    public Text message;
    public Text yesButton;
    public Text noButton;
    public AudioClip popupSound;
    private Animator _animator;
    private bool _isAnimClose;

    void Awake() {
		_animator = GetComponent<Animator>();
	}

	void OnEnable() {
		title.text = Localization.GetText("ui.popupQuitTitle").ToUpper();
        message.text = Localization.GetText("ui.popupQuitMessage");
        yesButton.text = Localization.GetText("ui.popupButtonYes").ToUpper();
        noButton.text = Localization.GetText("ui.popupButtonNo").ToUpper();

		_isAnimClose = false;
		_animator.SetTrigger("PopupQuitConfirmOpen");

		Singleton<SoundManager>.Instance.PlaySound(popupSound);
	}

	/// <summary>
	/// With false the object is hidden at once and _isAnimClose stays false.
	/// </summary>
	public void ClosePopup(bool isAnimated) {
        if (isAnimated) {
            _isAnimClose = true;
            _animator.SetTrigger("PopupQuitConfirmClose");
        }
        else {
			this.gameObject.SetActive(false);
        }
    }

    public void PopupQuitFirstFrame() {
        if (_isAnimClose) {
            this.gameObject.SetActive(false);
        }
    }
}
