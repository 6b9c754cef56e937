// Stands in for i-mobile's Unity plugin (IMobileSdkAdsUnityPlugin): banner and full-screen ads. No ad network is
// reached here: a started spot loads nothing and tells the observer objects so (imobileSdkAdsSpotDidFail), a
// full-screen show finds no ad (imobileSdkAdsSpotIsNotReady), and a banner show makes no view (id -1).
using System.Collections.Generic;
using UnityEngine;

public class IMobileSdkAdsUnityPlugin
{
	public enum AdType { Banner, BigBanner, MediumRectangle }
	public enum AdAlignPosition { Left, Center, Right }
	public enum AdValignPosition { Top, Middle, Bottom }

	static readonly List<string> observers = new List<string>();
	static readonly List<string> spots = new List<string>();

	public static void addObserver(string gameObjectName)
	{
		if (!observers.Contains(gameObjectName)) observers.Add(gameObjectName);
	}

	public static void registerInline(string publisherId, string mediaId, string spotId) => Register(spotId);
	public static void registerFullScreen(string publisherId, string mediaId, string spotId) => Register(spotId);

	public static void start()
	{
		foreach (string spotId in spots) Tell("imobileSdkAdsSpotDidFail", spotId);
	}

	public static void start(string spotId) => Tell("imobileSdkAdsSpotDidFail", spotId);

	public static void show(string spotId) => Tell("imobileSdkAdsSpotIsNotReady", spotId);

	/// <summary>Shows the spot's banner in a new view and returns its id: -1, no view, as no ad is ready.</summary>
	public static int show(string spotId, AdType adType, AdAlignPosition alignPosition, AdValignPosition valignPosition)
	{
		Tell("imobileSdkAdsSpotIsNotReady", spotId);
		return -1;
	}

	public static void setVisibility(int adViewId, bool visible) { }

	static void Register(string spotId)
	{
		if (!spots.Contains(spotId)) spots.Add(spotId);
	}

	static void Tell(string message, string spotId)
	{
		foreach (string name in observers)
			GameObject.Find(name)?.SendMessage(message, spotId, SendMessageOptions.DontRequireReceiver);
	}
}
