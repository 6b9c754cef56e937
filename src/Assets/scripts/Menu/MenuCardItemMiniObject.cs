/*
 * Shows one slot of a six-slot card item grid. The card ID comes from the current page and this
 * slot's fixed number. The slot shows that card's number, level, rarity frame and icon, or an
 * empty frame when the user's level for the card is zero. Start rounds the card maximum up to
 * whole pages of six, creates the icon sprite under the image frame, then draws page 1. Paging
 * wraps at both ends. PageUpdate calls ButtonHold so only owned cards can be tapped, and a tap
 * opens the detail dialog and locks the list's buttons.
 */
using UnityEngine;
using static ZDatabase;

public class MenuCardItemMiniObject : MonoBehaviour {
	[SerializeField]
	GameObject mContents;
	[SerializeField]
	UILabel mItemNoStr;
	[SerializeField]
	UILabel mItemLevel;
	[SerializeField]
	GameObject mImageFrameObject;
	[SerializeField]
	byte mObjectNo;	//オブジェクトナンバー
	[SerializeField]
	MenuCardItemDetailDialog mCardItemDetail;
	[SerializeField]
	MenuCardItemListPageManager mCardItemList;
	[SerializeField]
	GameObject mNewObject;

	byte mPageNo = 1;	//ページ数
	byte mRareRank = 1;	//レア度
	byte mPageMax = 1;	//最大ページ
	UISprite imageSpr;

	// Use this for initialization
	void Start () {
		mPageNo = 1;
		int cardNum = ConstData.GetIntNum(ConstData.INT_NUM.CARD_ITEM_MAX);
		// Page count is the card maximum divided by six and rounded up: 20 cards gives 20 / 6 = 3
		// with remainder 2, so 4 pages.
		mPageMax = (byte)(cardNum / 6);
		if((cardNum % 6 > 0)){
			mPageMax++;
		}

		LoadCardItemImageSprite();
		
		PageUpdate ();
	}
	
	void LoadCardItemImageSprite(){
		GameObject equipItemImageObject = Resources.Load ("Menu/CardItemImage") as GameObject;
		
		GameObject object2 = GameObject.Instantiate (equipItemImageObject) as GameObject;
		object2.transform.parent = mImageFrameObject.transform;
		object2.transform.localPosition = Vector3.zero;
		object2.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
		object2.name = "CardItemImage";
		
		imageSpr = object2.GetComponent<UISprite>();
		// The icon depth is offset by the slot number, so each slot's icon gets its own depth
		// above 48.
		imageSpr.depth = 48 + mObjectNo;
		imageSpr.SetDimensions(91,87);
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
		PageUpdate();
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
		PageUpdate();
	}
	/// <summary>
	/// ページを更新する
	/// </summary>
	public void PageUpdate(){
		// Card ID is (page − 1) × 6 + slot number: page 3, slot 2 gives 2 × 6 + 2 = 14.
		byte cardID = (byte)((mPageNo - 1) * 6 + mObjectNo);
		
		mItemNoStr.text = "No." + cardID.ToString("00");
		// The number label is written before this check. Any slot whose ID is past the card
		// maximum then hides itself.
		if(cardID > ConstData.GetIntNum(ConstData.INT_NUM.CARD_ITEM_MAX)){
			gameObject.SetActive(false);
			return;
		}
		
		this.ButtonHold ();

		//所持状態を取得
		UserCardItemData.Detail itemData = SingletonMonoBehaviour<Global>.Instance.User.CardItems.Details[cardID];

		// Level 0 means the card is not owned: the slot stays visible with an empty frame, and the
		// image and contents are hidden.
		if(itemData.Level == 0){
			//未所持
			GetComponent<UISprite>().spriteName = "card_small_empty";
			mImageFrameObject.SetActive(false);
			mContents.SetActive(false);
			gameObject.SetActive(true);
			return;
		}
		
		mItemLevel.text = itemData.Level.ToString();

		MasterCardItem.Detail data = SingletonMonoBehaviour<MasterData>.Instance.CardItems.FindID(cardID);
		
		mRareRank = data.Rank;
		// A rank outside 1 to 3 leaves the frame sprite as it was.
		switch(mRareRank){
		case 1:
			GetComponent<UISprite>().spriteName = "card_small_normal";
			break;
		case 2:
			GetComponent<UISprite>().spriteName = "card_small_rare";
			break;
		case 3:
			GetComponent<UISprite>().spriteName = "card_small_superrare";
			break;
		}


		mNewObject.SetActive (false);
		// The icon name pads the ID to two digits, so card 7 uses itemcard_icon_07.
		imageSpr.spriteName = "itemcard_icon_" + cardID.ToString("00");
		
		
		gameObject.SetActive(true);
		mImageFrameObject.SetActive(true);
		mContents.SetActive(true);
		
		return;
	}



	/// <summary>
	/// カードアイテムをタッチしたら
	/// </summary>
	public void ClickEvent_CardItem(){
		//リストからダイアログへ
		int cardID = (byte)((mPageNo - 1) * 6 + mObjectNo);

		mCardItemDetail.Open(cardID);
		// Locks the list's buttons while the detail dialog is open.
		mCardItemList.HoldButton(true);
	}

	public void ButtonHold(){

		byte cardID = (byte)((mPageNo - 1) * 6 + mObjectNo);

		if(cardID > ConstData.GetIntNum(ConstData.INT_NUM.CARD_ITEM_MAX)){
			return;
		}

		UserCardItemData.Detail itemData = SingletonMonoBehaviour<Global>.Instance.User.CardItems.Details[cardID];
		
		// The collider is off for level 0 or below, so empty slots ignore taps.
		if(itemData.Level <= 0){
			gameObject.GetComponent<BoxCollider>().enabled = false;
		}else{	
			gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}

}
