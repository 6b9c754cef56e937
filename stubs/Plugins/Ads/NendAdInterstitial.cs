// Stands in for nend's Unity plugin (IF.NendUnityPlugin.Ad): interstitial ads. No ad network is reached here: a
// load is answered as a failed ad request, a show as "no ad loaded", each through the callback the game set,
// and nothing is ever shown.
namespace IF.NendUnityPlugin.Ad
{
	public enum NendAdInterstitialStatusCode { SUCCESS_LOAD_AD, INVALID_RESPONSE_TYPE, FAILED_AD_REQUEST, FAILED_AD_INCOMPLETE, FAILED_AD_DOWNLOAD }
	public enum NendAdInterstitialShowResult { AD_SHOW_SUCCESS, AD_LOAD_INCOMPLETE, AD_REQUEST_INCOMPLETE, AD_DOWNLOAD_INCOMPLETE, AD_FREQUENCY_NOT_REACHABLE, AD_SHOW_ALREADY }
	public enum NendAdInterstitialClickType { DOWNLOAD, CLOSE, EXIT, INFORMATION }

	public interface NendAdInterstitialCallback
	{
		void OnFinishLoadInterstitialAd(NendAdInterstitialStatusCode statusCode);
		void OnClickInterstitialAd(NendAdInterstitialClickType clickType);
		void OnShowInterstitialAd(NendAdInterstitialShowResult showResult);
	}

	public interface NendAdInterstitialCallbackWithSpot
	{
		void OnFinishLoadInterstitialAd(NendAdInterstitialStatusCode statusCode, string spotId);
		void OnClickInterstitialAd(NendAdInterstitialClickType clickType, string spotId);
		void OnShowInterstitialAd(NendAdInterstitialShowResult showResult, string spotId);
	}

	public class NendAdInterstitial
	{
		public static NendAdInterstitial Instance { get; } = new NendAdInterstitial();

		public NendAdInterstitialCallback Callback { get; set; }

		public void Load(string apiKey, string spotId)
		{
			if (Callback is NendAdInterstitialCallbackWithSpot withSpot) withSpot.OnFinishLoadInterstitialAd(NendAdInterstitialStatusCode.FAILED_AD_REQUEST, spotId);
			else Callback?.OnFinishLoadInterstitialAd(NendAdInterstitialStatusCode.FAILED_AD_REQUEST);
		}

		public void Show(string spotId)
		{
			if (Callback is NendAdInterstitialCallbackWithSpot withSpot) withSpot.OnShowInterstitialAd(NendAdInterstitialShowResult.AD_LOAD_INCOMPLETE, spotId);
			else Callback?.OnShowInterstitialAd(NendAdInterstitialShowResult.AD_LOAD_INCOMPLETE);
		}

		public void Dismiss() { }
	}
}
