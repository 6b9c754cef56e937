/*
 * Shows one message in detail and lets the player delete it. SetupPresentData stores a copy of the
 * message found by ID, and Open fills the labels from that copy; with no copy, the labels keep
 * their previous text. Closing always rebuilds and reopens the mail list. Deleting sends a request
 * to the server and closes the dialog on success, while a PostType of 1 closes with no request.
 */
using System.Collections.Generic;
using UnityEngine;

public class MenuMailViewManager : MenuBaseDialog 
{
	// 変更を予定するウィジェット
	[SerializeField]
	private UILabel m_messageText;
	[SerializeField]
	private UILabel	m_labelButton;

	// 通信
	[SerializeField]
	private MenuMailBoxDialogManager  m_mailBoxList;
	[SerializeField]
	private MenuManager		m_manager;

	private MessageData.Detail		m_messageData;

	public void SetupPresentData(uint id)
	{
		// Cleared first so that an unknown ID leaves no message from an earlier call.
		this.m_messageData = null;
		MessageData.Detail data = SingletonMonoBehaviour<Global>.Instance.Message.FindById(id);
		if (data != null)
		{
			// The dialog keeps its own Detail instance, filled by CopyTo, instead of a reference
			// into the global list.
			this.m_messageData = new MessageData.Detail();
			data.CopyTo(this.m_messageData);
		}
	}

	public override void Open()
	{
		DialogSetup();

		base.Open();
	}

	public override void Close()
	{
		base.Close();
		m_mailBoxList.CreateMesssageItems();
		m_mailBoxList.Open();
	}

	private void DialogSetup()
	{
		if (this.m_messageData == null)
		{
			return;
		}

		//--アイテムあり
		if (this.m_messageData.HasItem)
		{
			// The unread state held in the dialog's copy chooses between the "received" wording
			// and the "already received" wording.
			if (this.m_messageData.IsUnread)
			{
				this.m_messageText.text = "アイテムを受け取りましたにゃ！\n\n";
			}
			else
			{
				this.m_messageText.text = "アイテムは受け取りずみにゃ！\n\n";
			}

			var content = this.m_messageData.Title + "\n\n" + this.m_messageData.Message;
			this.m_messageText.text += content;

			this.m_labelButton.text = "さくじょ";
		}
		//--アイテムなし
		else
		{
			this.m_messageText.text = this.m_messageData.Title + "\n\n" + this.m_messageData.Message;
			this.m_labelButton.text = "さくじょ";
		}
	}

	public void OnClickButtonDelete()
	{
		// ログインボーナスの場合はそのまま閉じる
		if (this.m_messageData.PostType == 1)
		{
			this.Close();
			return;
		}

		m_manager.ScreenLock();
		m_manager.ConnectingIndicatorPlay();

		//--既読後リストから削除
		SingletonMonoBehaviour <NetworkLoginManager>.Instance.PutPostDelete(
			// 成功
			new NetworkHandleHolder<NetworkLoginManager>(
				(NetworkLoginManager manager) =>
				{
					m_manager.ScreenUnlock();
					m_manager.ConnectingIndicatorStop();
					// Close on success also rebuilds and reopens the mail list.
					this.Close();
				},
				// 失敗
				(NetworkLoginManager manager) =>
				{
					m_manager.ScreenUnlock();
					m_manager.ConnectingIndicatorStop();
					m_manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, manager.RequestStatus);
				},
				// メンテナンス
				(NetworkLoginManager manager) =>
				{
					m_manager.NetworkConnectionMaintenanceHandler();
				},
				// そのほか
				(NetworkLoginManager manager) =>
				{
					m_manager.NetworkConnectionVersionDifferenceHandler();
				}
			),
			(ushort) m_messageData.PostType,
			m_messageData.PostId
		);
	}
	
	MenuManager Manager
	{
		get { return this.m_manager; }
	}
	
}
