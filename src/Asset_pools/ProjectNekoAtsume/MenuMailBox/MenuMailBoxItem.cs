/*
 * One row of the mail list: it shows a subject, an icon and a frame, and it holds the message ID
 * that the list's click handler reads back to find the message.
 */
using UnityEngine;

public class MenuMailBoxItem : MonoBehaviour
{
	[SerializeField]
	private UILabel labelSubject;
	[SerializeField]
	private UISprite IconSprite;
	[SerializeField]
	private UITexture AvatorTexture;
	[SerializeField]
	private UISprite FrameSprite;
	private uint id;

	public string Subject
	{
		set { this.labelSubject.text = value; }
	}

	public uint Id
	{
		get { return id; }
		set { this.id = value; }
	}

	public void SetIconActiveState(bool is_active)
	{
		this.IconSprite.gameObject.SetActive(is_active);
	}

	public void SetAvatorActiveState(bool is_active)
	{
		this.AvatorTexture.gameObject.SetActive(is_active);
	}

	public void SetIcon(int type, int item_id)
	{
		// Types 0 to 3 use fixed sprites, and type 4 appends the item ID as two digits, so item 7
		// gives message_icon_item07; any other type leaves the sprite unchanged.
		switch(type)
		{
		case 0:
			this.IconSprite.spriteName = "message_icon_blank";
			break;
		case 1:
			this.IconSprite.spriteName = "message_icon_coin";
			break;
		case 2:
			this.IconSprite.spriteName = "message_icon_stamina";
			break;
		case 3:
			this.IconSprite.spriteName = "message_icon_goldtuna";
			break;
		case 4:
			this.IconSprite.spriteName = "message_icon_item" + item_id.ToString("D2");
			break;
		}
	}

	public void SetFrameTexture(string texture)
	{
		this.FrameSprite.spriteName = texture;
		// MakePixelPerfect resizes the sprite to its native pixel size after each swap.
		this.FrameSprite.MakePixelPerfect();
	}
}
