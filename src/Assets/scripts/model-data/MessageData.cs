using System.Collections.Generic;

/// <summary>
/// メールボックスのメッセージ一覧
/// </summary>
[System.Serializable]
public class MessageData
{
    [System.Serializable]
    public class ItemDetail
    {
        public int Type;    // 0:なし 1:コイン 2:スタミナ 3:きんのまぐろ 4:アイテム
        public int Id;
    }

    [System.Serializable]
    public class Detail
    {
        public uint Id;
        public ushort PostType;
        public uint PostId;
        public string Title;
        public string Message;
        public bool IsUnread;
        public ItemDetail Item;

        public bool HasItem
        {
            get { return Item != null && Item.Type != 0; }
        }

        public void CopyTo(Detail detail)
        {
            detail.Id = Id;
            detail.PostType = PostType;
            detail.PostId = PostId;
            detail.Title = Title;
            detail.Message = Message;
            detail.IsUnread = IsUnread;
            detail.Item = Item;
        }
    }

    public List<Detail> Details = new List<Detail>();

    public Detail FindById(uint id)
    {
        return Details.Find(detail => detail.Id == id);
    }

    public void Import(NetworkHelper.GetPostData2 post_data)
    {
        Import(post_data.PostList);
    }

    public void Import(NetworkHelper.PutPostDelete2 post_delete)
    {
        Import(post_delete.PostList);
    }

    public void Import(NetworkHelper.PutPostRead post_read)
    {
        Import(post_read.PostList);
    }

    private void Import(NetworkHelper.MessageDetail[] post_list)
    {
        Details = new List<Detail>();
        foreach (var post in post_list)
        {
            var detail = new Detail();
            detail.Id = post.Id;
            detail.PostType = post.PostType;
            detail.PostId = post.PostId;
            detail.Title = post.Title;
            detail.Message = post.Message;
            detail.IsUnread = (post.PostRead == 0);
            detail.Item = new ItemDetail();
            detail.Item.Type = post.ItemType;
            detail.Item.Id = (int)post.ItemId;
            Details.Add(detail);
        }
    }
}
