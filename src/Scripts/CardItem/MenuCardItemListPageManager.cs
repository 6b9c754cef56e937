/*
 * Manages the paged list of card item slots. The page buttons move the page indicator and all six
 * slot objects one page together. HoldButton toggles a foreground layer, and the dialogs clear it
 * when they close. UpdateListPage asks each slot to redraw itself.
 */
using UnityEngine;

public class MenuCardItemListPageManager : MonoBehaviour {

    // ページ番号.
    [SerializeField]
    private MenuCardItemPageView    mPageNoObject;

    // カードアイテム関連.
    [SerializeField]
    private GameObject                      mForwardGround;           // アイテム選択レイヤー.
    /// <summary>
    /// Six slots, matching the six cards per page; each slot tracks its own page through
    /// GotoNextPage and GotoPrevPage.
    /// </summary>
    [SerializeField]
    private MenuCardItemMiniObject[]        mCardObject        = 
        new MenuCardItemMiniObject[ 6 ];    // アイテム情報(0スタート).

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// アイテム強化画面の次ページボタン.
    /// </summary>
    public void CliclEvent_NextPageButton() {

        Debug.Log( "Push Next Page!" );

        // ページナンバーを表示している箇所を動かす.
        mPageNoObject.GotoNextPage();

        // カードアイテム.
        foreach( MenuCardItemMiniObject obj in mCardObject ) {
            
            // 次ページに更新.
            obj.GotoNextPage();
        }

    }

    /// <summary>
    /// アイテム強化画面の前ページボタン.
    /// </summary>
    public void CliclEvent_PrevPageButton()
    {
        Debug.Log( "Push Prev Page!" );
        
        // ページナンバーを表示している箇所を動かす.
        mPageNoObject.GotoPrevPage();
        
        // カードアイテム.
        foreach( MenuCardItemMiniObject obj in mCardObject ) {
            
            // 前ページに更新.
            obj.GotoPrevPage();
        }
        
    }

    public void HoldButton( bool flag ) {
        // The detail and confirm dialogs call this with false when they close.
        mForwardGround.SetActive( flag );
    }

    public void UpdateListPage() {

        // Each slot redraws from its own state; the detail dialog calls this on every open.
        foreach( MenuCardItemMiniObject obj in mCardObject ) {

            obj.PageUpdate();
        }
    }

    // デバッグ用ボタン.
    public void ClickEvent_DebugButton() {
    }
}
