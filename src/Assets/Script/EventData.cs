/*
 * Holds the events received from the server, plus an event URL. Each lookup converts a TypeEvent
 * with TypeEventExtension.ToIndex and matches it against eventId. IsEvent also checks the current
 * local time against the event's period. Clear and Add let callers refill the list.
 */
using System.Collections.Generic;
using System;

[System.Serializable]
public class EventData
{
    /// <summary>
    /// 開催中一覧
    /// </summary>
    public List<EventDataDetail> eventList;

    public string eventURL;

    public EventData()
    {
        eventList = new List<EventDataDetail>();
        eventURL = null;
    }

    #region イベントサーバ操作

    /// <summary>
    /// タイプで検索
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public List<EventDataDetail> GetEventList(TypeEvent type)
    {

        // FindAll returns a new list, which is empty when nothing matches.
        return eventList.FindAll(detail => detail.eventId == TypeEventExtension.ToIndex(type));

    }

    /// <summary>
    /// データを得る
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public EventDataDetail GetEventDataDetail(TypeEvent type)
    {


		// Returns only the first match, or null if there is none.
		return eventList.Find(detail => detail.eventId == TypeEventExtension.ToIndex(type));

    }

    /// <summary>
    /// 存在チェック
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool IsEvent(TypeEvent type)
    {
		EventDataDetail detail = eventList.Find(_detail => _detail.eventId == TypeEventExtension.ToIndex(type));
		if(detail == null){
			return false;

		}

		// Both ends are inclusive and use local time. An event ending at 18:00:00 is still active
		// at exactly 18:00:00.
		if(detail.eventStart <= DateTime.Now && DateTime.Now <= detail.eventEnd){
			return true;
		}

		return false;

    }

    /// <summary>
    /// データをクリアする
    /// </summary>
    public void Clear()
    {
        eventList.Clear();
    }

    /// <summary>
    /// データを追加する
    /// </summary>
    public void Add(EventDataDetail detail)
    {
        eventList.Add(detail);
    }
    #endregion


    // サーバから貰ったデータ
    public class EventDataDetail
    {
        public int eventId;                               
        public string eventName;     
        public DateTime eventStart;  
        public DateTime eventEnd;    
    }
}
