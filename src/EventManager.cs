/*
 * A static event hub. Each raise method invokes its event only when it has subscribers. UpdateCoin
 * also reports analytics and can sync PlayFab currency "CO", but only when someone listens to
 * OnUpdateCoin.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {
	public delegate void AddIntValueAction (int value);
	public static event AddIntValueAction OnAddScore;
	public static event AddIntValueAction OnAddCoin;

	public delegate void AddIntValueActionWithPlayfab (int value, bool updatePlayfab, UpdateCoinType type);
	public static event AddIntValueActionWithPlayfab OnUpdateCoin;

	public delegate void ClickCustomizationAction (CustomizationData datas);
	public static event ClickCustomizationAction OnClickCustomization;

	// missions
	public delegate void ClickMissionAction (MissionData datas);
	public static event ClickMissionAction OnClickMissionAction;

	public delegate void NotEnoughCoinAction ();
	public static event NotEnoughCoinAction OnNotEnoughCoinAction;

	public delegate void MenuNotifAction (string notifId, bool state);
	public static event MenuNotifAction OnMenuNotif;

	public static void AddScore (int value) {
		if (OnAddScore != null) {
			OnAddScore (value);
		}
	}

	public static void AddCoin (int value) {
		if (OnAddCoin != null) {
			OnAddCoin (value);
		}
	}

	/// <summary>
	/// The sign picks the flow. For example, -30 from a revive becomes a Sink of 30 and
	/// SubtractVirtualCurrency(30, "CO"). Zero counts as a source.
	/// </summary>
	public static void UpdateCoin (int value, bool updatePlayfab, UpdateCoinType type) {
		if (OnUpdateCoin != null) {
			// Local listeners run first; the analytics and backend calls follow in the same call.
			OnUpdateCoin (value, updatePlayfab, type);
			if (value >= 0) {
				HelperGameAnalytics.NewResourceEvent (GameAnalyticsSDK.GAResourceFlowType.Source, "coins", value, type.ToString (), "id");
				HelperGameAnalytics.NewDesignEvent ("virtualCurrency:coins:add:" + type.ToString (), value);
				// With updatePlayfab false, only the local listeners and analytics see the change.
				if (updatePlayfab) {
					HelperPlayFab.instance.AddVirtualCurrency (value, "CO");
				}
			} else {
				HelperGameAnalytics.NewResourceEvent (GameAnalyticsSDK.GAResourceFlowType.Sink, "coins", Mathf.Abs (value), type.ToString (), "id");
				HelperGameAnalytics.NewDesignEvent ("virtualCurrency:coins:subtract:" + type.ToString (), Mathf.Abs (value));
				if (updatePlayfab) {
					HelperPlayFab.instance.SubtractVirtualCurrency (Mathf.Abs (value), "CO");
				}
			}
		}
	}

	public static void ClickCustomization (CustomizationData datas) {
		if (OnClickCustomization != null) {
			OnClickCustomization (datas);
		}
	}

	// missions
	public static void ClickMission (MissionData datas) {
		if (OnClickMissionAction != null) {
			OnClickMissionAction (datas);
		}
	}

	public static void NotEnoughCoin () {
		if (OnNotEnoughCoinAction != null) {
			OnNotEnoughCoinAction ();
		}
	}

	/// <summary>
	/// Broadcasts a notification id and its state; EndGameController stores it and refreshes its
	/// shop badge.
	/// </summary>
	public static void MenuNotif (string notifId, bool state) {
		if (OnMenuNotif != null) {
			OnMenuNotif (notifId, state);
		}
	}
}
