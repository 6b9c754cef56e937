using UnityEngine;

/// <summary>
/// メニューのレビューダイアログのハンドラ
/// </summary>
public class MenuReviewHandler : MonoBehaviour
{
	/// <summary>
	/// ダイアログ
	/// </summary>
	[SerializeField]
	MenuBaseDialog dialog;

	/// <summary>
	 /// レビューボタンをクリックした時のハンドラ
	 /// レビューを行ったことを記録し、
	 /// ストアにジャンプする
	 /// </summary>
	public void OnClickReviewButton()
	{
		string url = SingletonMonoBehaviour<Global>.Instance.StoreURL;
	
		// The review is recorded and the dialog closed only when a store URL is present. Otherwise
		// the tap does nothing.
		if (!string.IsNullOrEmpty(url)) {
			
            Application.OpenURL(url);
			
			SingletonMonoBehaviour<SaveData>.Instance.IsReviewDone = true;
			dialog.Close();
			
        }
	}

	/// <summary>
	/// レビューをしないボタンをクリックした時のハンドラ
	 /// レビューを行ったことを記録し、
	 /// 終わる
	 /// </summary>
	public void OnClickNoReviewButton()
	{
		// Declining also sets IsReviewDone, so either button stops the prompt in the same way.
		SingletonMonoBehaviour<SaveData>.Instance.IsReviewDone = true;
		dialog.Close();
	}
}
