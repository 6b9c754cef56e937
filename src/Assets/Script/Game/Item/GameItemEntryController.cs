/*
 * Builds one object pool per item type and hands out parked items by type id. For each type,
 * Initialize loads the prefab "GameMain/Item/Item" plus the two-digit id from Resources and makes
 * a temporary instance tagged with that id as master id. ItemObjectPool then clones it a fixed
 * number of times under the game's item transform, and the temporary is destroyed. GetItemObject
 * asks that type's pool for an entry whose items are all parked.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameItemEntryController : MonoBehaviour
{


	protected static GameItemEntryController gGameItemContoroller = null;


	private void Start(){
		// The static instance is set only in Start, so GetInstance returns null before this
		// object's Start has run.
		gGameItemContoroller = this;
	}

	public static GameItemEntryController GetInstance(){
		return gGameItemContoroller;
	}

    public ItemObjectPool[] itemPool { get; protected set; }

    public void Initialize()
    {

        // Indexed by type id; the NONE slot stays null.
        itemPool = new ItemObjectPool[(int)MasterItem.ITEM_TYPE.NUM];
        for (int i = (int)MasterItem.ITEM_TYPE.NONE + 1; i < (int)MasterItem.ITEM_TYPE.NUM; i++)
        {
            itemPool[i] = new ItemObjectPool();
            // E.g. type 3 loads "GameMain/Item/Item03"; a missing prefab leaves that type's pool
            // empty, so GetItemObject returns null for it.
            string file = string.Format("GameMain/Item/Item{0:00}", i);

            GameObject obj = Resources.Load(file) as GameObject;
            if (obj == null)
            {
                 continue;
            }
            GameObject original = (GameObject)GameObject.Instantiate(obj, obj.transform.localPosition, obj.transform.rotation);
            if (original.GetComponent<GameItemBase>() != null)
            {
                // The template gets the type id as its master id before it is copied.
                original.GetComponent<GameItemBase>().SetMasterID(i);
            }
			GameMainController mainContoroller = GameMainController.GetInstance();
			// Pool sizes by type id: 1 gets 20, 2 and 3 get 10, 4 gets 15, 9 gets 1, and every
			// other id, 10 and 11 included, gets 3.
			int spawnNum = 1;
			if (i == 1) {
				spawnNum = 20;
			} else if (i == 2) { //コインは10
				spawnNum = 10;
			} else if (i == 3) { //コインは10
				spawnNum = 10;
			} else if (i == 4) {
				spawnNum = 15;
			}else if (i == 10) {
				spawnNum = 3; //catget
			} else if (i == 9) {
				spawnNum = 1; //fiver
			}else if (i == 11) {
				spawnNum = 3; //clearpath
			}
			else {
				spawnNum = 3;
			}
			itemPool[i].PoolObject(spawnNum, mainContoroller.GetFieldTransform(), mainContoroller.GetItemTransform(), original);
            // Only the temporary template is destroyed; the pooled copies were instantiated from
            // it.
            Destroy(original);
        }
    }

    /// <summary>
    /// itemID indexes the pool array directly, so it must lie above NONE and below NUM.
    /// </summary>
    public GameObject GetItemObject(int itemID)
    {
        return itemPool[itemID].GetUnuseObject();
    }


    /// <summary>
    /// Holds one container GameObject per pooled entry, each holding copies of the template's
    /// GameItemBase components.
    /// </summary>
    public class ItemObjectPool
    {

        protected List<GameObject> itemObjectList = new List<GameObject>();

        /// <summary>
        /// アイテムオブジェクトを規定数生成
        /// </summary>
        public void PoolObject(int poolObjNum, Transform field, Transform parent, GameObject original)
        {
            for (int i = 0; i < poolObjNum; i++)
            {
                // Each entry is an empty container; Action_ItemCopy clones every GameItemBase
                // under the template with the container as parent, so one entry may hold several
                // items.
                GameObject obj = new GameObject();
                GameFieldObjBase.GetComponentsActionAll<GameItemBase>(original.transform, new System.Action<Component, System.Object[]>(GameItemBase.Action_ItemCopy), new object[] { field, obj.transform, parent.position });
                obj.transform.position = parent.transform.position;
                obj.transform.parent = parent.transform;
                //生成したオブジェクトに名前を付ける.
                obj.name = original.name + "_" + i;
                //作成したアイテムオブジェクトをゲームマネージャーのリストに格納.
                itemObjectList.Add(obj);
            }
        }

        /// <summary>
        /// Returns the first entry whose items are all parked, skipping destroyed entries; an entry
        /// with no items counts as free, and null means none is free.
        /// </summary>
        public GameObject GetUnuseObject()
        {
           
            foreach (GameObject obj in itemObjectList)
            {
                if (obj == null)
                {
                    continue;
                }
                GameItemBase[] items = obj.GetComponentsInChildren<GameItemBase>(true);
                bool allUnuse = true;
                foreach (GameItemBase item in items)
                {
                    if (!item.isUnuse )
                    {
                        allUnuse = false;
                        break;
                    }
                }
                if (allUnuse)
                {
                    return obj;
                }

            }

            return null;
        }
        /// <summary>
        /// Destroys each item, then its container, then empties the list.
        /// </summary>
        public void PoolClear()
        {
            //作成したオブジェクトの破棄
            foreach (GameObject obj in itemObjectList)
            {
                GameItemBase[] items = obj.GetComponentsInChildren<GameItemBase>(true);
                foreach (GameItemBase item in items)
                {
                    if (item != null)
                    {
                        item.Destroy();
                    }
                }
                Destroy(obj);
            }
            itemObjectList.Clear();
        }
    }

}
