/*
 * Lists the campaigns held by the login manager as grid items, and opens the code-input dialog for
 * the one clicked. Open copies the list into m_campaignData, builds one item per entry, and shows
 * the no-campaign object when the list is empty. The scroll view and bar stay hidden until
 * OnOpenFinish repositions the grid and enables scrolling only when the rows overflow the panel.
 * Close returns to the option dialog, and OnCloseFinish drops the data and destroys the items.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuCampaignDialogManager : MenuBaseDialog {

	[SerializeField]
	private GameObject CampainItem;
	[SerializeField]
	private UIGrid RootGrid;
	[SerializeField]
	private UIScrollView scrollView;
	[SerializeField]
	private GameObject scrollBar;
	[SerializeField]
	private GameObject noCampaign;

	[SerializeField]
	private MenuBaseDialog dialogOption;
	[SerializeField]
	private MenuCampaignInputManager dialogInput;
	[SerializeField]
	private MenuManager menuManager;

	/// <summary>
	/// Indexed by the number each grid item carries as its name, so item order must match this
	/// array.
	/// </summary>
	CampaignData[] m_campaignData;

	void Start () {
	}

	public override void Open (){
		base.Open ();
		
		CreateCampaignData();
		CreateCampaignItems ();

		if(m_campaignData.Length > 0) {
			noCampaign.SetActive (false);
		}
		else{
			noCampaign.SetActive (true);
		}
		// Hidden during the open animation; OnOpenFinish shows it again once the grid can be laid
		// out.
		scrollView.gameObject.SetActive (false);
		scrollView.enabled = true;
		scrollBar.SetActive (false);
	}
	public override void Close (){
		scrollView.gameObject.SetActive (false);
		scrollBar.SetActive (false);
		
		base.Close ();
		// The option dialog is opened as soon as this dialog starts closing.
		dialogOption.Open ();
	}

	public override void OnOpenFinish () {
		base.OnOpenFinish ();
		scrollBar.SetActive (true);
		scrollView.gameObject.SetActive (true);
		RootGrid.Reposition ();
		scrollView.ResetPosition ();

		float cell = RootGrid.cellHeight;
		float height = scrollView.panel.height;
		// Example: cellHeight 100 with 5 items needs 500; a 400-high panel enables scrolling, a
		// 600-high panel disables it.
		if(height < (cell * RootGrid.transform.childCount)){
			scrollView.enabled = true;
		}
		else {
			scrollView.enabled = false;
		}
		
		
	}

	public override void OnCloseFinish () {
		// Data and items are dropped only after the close animation, so they stay visible while
		// closing.
		DeleteCampaginData();
		RootGrid.transform.DestroyAllChildren ();
		base.OnCloseFinish ();
	}

	public void OnClickCampainItem (GameObject go){
		string value = go.name;
		int index;
		// The item name is parsed back to an array index; names that do not parse and indexes past
		// the array end are ignored.
		bool succeess = int.TryParse(value, out index);
		if(succeess) {
			if(index < m_campaignData.Length) {
				dialogInput.Campain = m_campaignData[index].Name;
				dialogInput.NumPresent = m_campaignData[index].itemNum;
				dialogInput.PresentType = m_campaignData[index].itemType;
				dialogInput.Id = m_campaignData[index].campaignId;
				dialogInput.Open ();
			}
		}
	}

	private void CreateCampaignData() {
		// 通信でゲットキャンペーンリスト
		List<NetworkLoginManager.CampaignList> campainmlist = SingletonMonoBehaviour<NetworkLoginManager>.Instance.GetCampainListData();
		// An empty list gives a zero-length array, which makes Open show the no-campaign object.
		m_campaignData = new CampaignData[campainmlist.Count];
		int count = 0;
		foreach(NetworkLoginManager.CampaignList camp in campainmlist) {
			CampaignData dat = new CampaignData();
			dat.Name = camp.CampaignName;
			dat.itemType = camp.ItemType;
			dat.itemNum = camp.ItemQunantity;
			dat.campaignId = camp.CampaignId;
			m_campaignData[count] = dat;
			count++;
		}
		// ダイアログを開いたらキャンペーンリストを無くしておかないと
		// メニューの再登録でつながらなくなる
		SingletonMonoBehaviour<NetworkLoginManager>.Instance.DeleteCampaignList();
	}
	private void DeleteCampaginData() {
		m_campaignData = null;
	}

	public void CreateCampaignItems () {
		// Clears items from any earlier build so indexes restart at 0.
		RootGrid.transform.DestroyAllChildren ();	
		int count = 0;
		foreach(CampaignData data in m_campaignData) {
			GameObject item = Instantiate(CampainItem) as GameObject;
			item.SetActive(true);
			// The name is the array index that OnClickCampainItem reads back.
			item.name = count.ToString ();
			UILabel label = GameObjectUtil.FindChildObjectComponent<UILabel> (item, "LabelSubject");
			label.text = data.Name;
			
			item.transform.parent = RootGrid.transform;
			item.transform.Identify ();
			count++;
		}

	}
	/// <summary>
	/// Fields copied from one network campaign list entry, so they remain after that list is
	/// deleted.
	/// </summary>
	public class CampaignData {
		public string Name;
		public int itemType;
		public int itemNum;
		public uint campaignId;
	}
	 
}
