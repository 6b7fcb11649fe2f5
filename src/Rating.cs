/*
 * Shows the platform's rate-this-app prompt with a localized title, message and three button
 * labels. With CanAskToRate as it stands, every call to AskToRateIfWeCan shows it.
 */
using UnityEngine;

public class Rating : MonoBehaviour {

	private int nbPlay;

	private bool CanAskToRate()
	{
		return true;
	}

	public void AskToRateIfWeCan() {
		if (CanAskToRate()) {
			NPBinding.Utility.RateMyApp.SetTextValues(Localization.GetText("dialog.rateTitle"), Localization.GetText("dialog.rateMessage"),
				Localization.GetText("dialog.rateLaterButton"), Localization.GetText("dialog.rateItButton"), Localization.GetText("dialog.rateNeverButton"));

			NPBinding.Utility.RateMyApp.AskForReviewNow();
		}
	}
}
