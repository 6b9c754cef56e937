/*
 * Keeps the card list's current and total page numbers on two labels. Pages wrap at both ends, and
 * each page change plays the decide sound. Its page count is rounded up from the card maximum in
 * the same way as the grid slots, but it keeps its own page number.
 */
using UnityEngine;
using static ZDatabase;

public class MenuCardItemPageView : MonoBehaviour {
	[SerializeField]
	UILabel mItemLevelMax;
	[SerializeField]
	UILabel mItemLevelNow;
	
	byte mPageNo = 1;
	byte mPageMax = 1;

	public AudioClip	SeDecided;

	// Use this for initialization
	void Start () {
		int cardNum = ConstData.GetIntNum(ConstData.INT_NUM.CARD_ITEM_MAX);
		mPageMax = (byte)(cardNum / 6);
		if((cardNum % 6 > 0)){
			mPageMax++;
		}
		// The mItemLevelMax label receives the total page count.
		mItemLevelMax.text = mPageMax.ToString();

		mItemLevelNow.text = mPageNo.ToString();
	}
	
	/// <summary>
	/// 次のページに変更する
	/// </summary>
	public void GotoNextPage() {
		if(mPageNo < mPageMax){
			mPageNo ++;
		}else{
			mPageNo = 1;
		}
		PageViewUpdate();

		TinyAudio.PlaySE(SeDecided);
	}
	/// <summary>
	/// 前のページに変更する
	/// </summary>
	public void GotoPrevPage() {
		if(mPageNo > 1){
			mPageNo --;
		}else{
			mPageNo = mPageMax;
		}
		PageViewUpdate();

		TinyAudio.PlaySE(SeDecided);
	}
	/// <summary>
	/// ページ表示を更新する
	/// </summary>
	void PageViewUpdate(){
		mItemLevelNow.text = mPageNo.ToString();
	}
}
