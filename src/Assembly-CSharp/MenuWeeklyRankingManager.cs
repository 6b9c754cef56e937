/*
 * Builds the weekly ranking list from Global.Instance.Ranking.Weekly inside a scroll view.
 * UpdateRanking clears the old rows first. For ten entries or fewer it creates one row per entry
 * under a grid. For more entries it creates six reusable rows under a wrap content, and the
 * OnInitializeItem callback refills a row whenever it moves to a new index. OnCloseFinish resets
 * the weekly ranking data after the closing animation.
 */
using UnityEngine;

public class MenuWeeklyRankingManager : MonoBehaviour {

    [System.Serializable]
    public class ViewDetail {
        public GameObject ScrollView;
        public UIGrid RootGrid;
        public UIWrapContent RootContent;
    };


    [SerializeField]
    private GameObject DetailResource;

    [SerializeField]
    private ViewDetail RankingViewDetail;

    // Use this for initialization
    void Start () {
    }

    /// <summary>
    /// ランキング作成処理。
    /// </summary>
    /// <param name="target_view"></param>
    private void CreateRangkingItems(ViewDetail target_view)
    { 
		target_view.RootContent.onInitializeItem = OnInitializeItem;
        target_view.RootContent.gameObject.SetActive(false);
        target_view.RootGrid.gameObject.SetActive(false);
        ClearItems(target_view.RootGrid.transform);
        ClearItems(target_view.RootContent.transform);

        RankingData.Category category = Global.Instance.Ranking.Weekly;
		// With no weekly data, both containers stay hidden and empty.
		if (category == null) {
			return;
		}

        Transform target_parent = target_view.RootGrid.transform;
        int current_item_num = category.Count;
        if (current_item_num > 10) {
            target_parent = target_view.RootContent.transform;
            // Indices run from 0 down to -(count-1), which is why OnInitializeItem takes the
            // absolute value; with 25 entries, minIndex is -24.
            target_view.RootContent.minIndex = -(current_item_num - 1);
            target_view.RootContent.maxIndex = 0;
            // Only six row objects are made; the wrap content recycles them across all entries.
            current_item_num = 6;
            target_view.ScrollView.GetComponent<UIScrollView>().disableDragIfFits = false;
        } else {
            target_view.ScrollView.GetComponent<UIScrollView>().disableDragIfFits = true;
        }

        target_parent.gameObject.SetActive(true);
        for (int i=0; i<current_item_num; ++i)
        {
            // アイテムクローン
            GameObject item = (GameObject)Instantiate(DetailResource);
            item.SetActive(true);

            // Names are the single-digit indices 0 to 9, so SortAlphabetically orders the rows the
            // same as a numeric sort.
            item.name = i.ToString();
            item.collider.enabled = false;
            item.transform.parent = target_parent;


            // Local Transform Reset
            item.transform.Identify();

            UIDragScrollView draggable_component = item.GetComponent<UIDragScrollView>();

            draggable_component.scrollView = target_view.ScrollView.GetComponent<UIScrollView>();
            
            // アイテムの初期化
            RankingData.Detail detail = category.GetRankerDetail(i);
            var item_component = item.GetComponent<MenuRankingItem>();
            item_component.Rank = detail.Rank;
            item_component.Score = detail.Score;
            item_component.LeaderNekoId = detail.LeaderNekoId;
            item_component.UserId = detail.UserId;
            item_component.FacebookId = detail.FacebookId;
			item_component.UserName = detail.UserName;
            item_component.AvatorUrl = detail.UserAvatorUrl;
			item_component.StageLevel = (int)detail.StageLevel;
			item_component.StageId = (int)detail.StageId;
            
            // アバター ロード開始
            if( !string.IsNullOrEmpty( detail.UserAvatorUrl) )
            {
                item_component.StartLoadAvatorImage();
            }
        }

        target_view.RootContent.SortAlphabetically();

        target_view.RootGrid.Reposition();
    }

    private void ClearItems(Transform parent)
    {
        // Walks backwards because detaching shifts child indices. Each child is detached before
        // Destroy because Destroy takes effect later in the frame, and until then the child would
        // still sit under the parent.
        for (int i = parent.childCount - 1; i >= 0; --i)
        {
            Transform child = parent.GetChild(i);
            if (child.gameObject == DetailResource) {
                continue;
            }
            child.parent = null;
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// ランキング更新処理。
    /// </summary>
    public void UpdateRanking()
    {
        CreateRangkingItems(RankingViewDetail);
    }

    /// <summary>
    /// ランキング更新処理。
    /// </summary>
    private void OnUpdateRanking () {
        UpdateRanking();
    }

    void OnInitializeItem(GameObject go, int wrapIndex, int realIndex) {
		Debug.Log(go + " : " + wrapIndex + " : " + realIndex);

		// Wrap indices are zero or negative because maxIndex is 0, so the absolute value maps -3
		// to entry 3; indices past the end of the list are ignored.
		int abs_index = Mathf.Abs(realIndex);
        RankingData.Category category = Global.Instance.Ranking.Weekly;
        if (abs_index >= category.Count) {
            return;
        }
        RankingData.Detail detail = category.GetRankerDetail(abs_index);
        MenuRankingItem item = go.GetComponent<MenuRankingItem>();
        if (item == null) {
            return;
        }
        item.Rank = detail.Rank;
        item.Score = detail.Score;
        item.LeaderNekoId = detail.LeaderNekoId;
		item.StageLevel = (int)detail.StageLevel;
		item.StageId = (int)detail.StageId;
        item.UserId = detail.UserId;
		item.UserName = detail.UserName;
        item.AvatorUrl = detail.UserAvatorUrl;
        // Reuses an avatar texture the entry already holds, and starts a load only when there is
        // none and a URL is present.
        if (detail.UserAvatorTexture != null) {
            item.AvatorImage = detail.UserAvatorTexture;
        } else if (!string.IsNullOrEmpty(detail.UserAvatorUrl)) {
            item.StartLoadAvatorImage();
        }
    }


    /// <summary>
    /// ランキングCloseアニメーション終了.内部アイテムがCloseアニメーション中に見栄えが悪い状況を発生させていた.対策として制御を追加
    /// </summary>
    public void OnCloseFinish()
    {
        Global.Instance.Ranking.Weekly.InitializeRanking();
    }
}
