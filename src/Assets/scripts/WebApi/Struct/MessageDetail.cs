/*
 * Plain data record for one post message, with no Connect of its own; PutPostAllReceive,
 * PutPostDelete and PutPostRead use it as the element type of PostList.
 */
using System.Security.Cryptography;
using static GameServer;
using UnityEngine;

// メッセージ詳細

namespace NetworkHelper
{
	public class MessageDetail
	{
		public uint Id;
		public ushort PostType;
		public uint PostId;
		public string FriendFacebookId;
		public string Title;
		public string Message;
		public ushort MailType;
		public ushort ItemType;
		public uint ItemId;
		public uint ItemQunantity;
		public ushort PostRead;
	}
}
