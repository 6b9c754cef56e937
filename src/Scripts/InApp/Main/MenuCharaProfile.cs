/*
 * Fills a character profile panel from master data and the user's own record for one character id.
 * Set shows placeholders for the name and portrait while the character is neither unlocked nor
 * purchasable, and real data otherwise. Each widget is skipped when unassigned, except imageChara,
 * which Set always uses.
 */
using UnityEngine;

public class MenuCharaProfile : MonoBehaviour {

	public UILabel labelName;
	public UITexture shotIcon;
	public UITexture skillIcon;
	public UISprite imageRare;
	public UISprite imageChara;
	public MenuNikukyuPowerGauge powerGauge;
	public GameObject charaSecret;
	public TweenScale tweenScale;


	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Can be called repeatedly. Each call overwrites every assigned widget and restarts the scale
	/// tween from its beginning.
	/// </summary>
	public void Set( int charaID )
	{
		var master = SingletonMonoBehaviour<MasterData>.Instance;
		var detail = master.Characters.FindID( charaID );
		CharacterData.Detail user_detail = SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID( charaID );
		var lock_state = MasterCharacter.IsBuyEnable( charaID );
		// Only BUY_ENABLE counts as purchasable. Any other lock state, on a record that is not
		// unlocked, shows the unknown name and the secret image.
		bool is_buy_enable = ( lock_state == MasterCharacter.CHARA_LOCK_STATE.BUY_ENABLE );

		if( labelName != null ) {
			if( user_detail.Unlock == false && is_buy_enable == false ) {
				labelName.text = ConstData.GetString( ConstData.CONST_STRING.UNKNOWN_NAME );
			} else {
				labelName.text = detail.name;
			}
		}

		if( shotIcon != null ) {
			const int RARITY_SUPERRARE = 3;
			// The path always uses the super-rare suffix, and {0:00} pads the id to two digits.
			// For example, ID 7 loads Collection/shot_icom/shot_i_07_3.
			shotIcon.mainTexture = Resources.Load( string.Format( "Collection/shot_icom/shot_i_{0:00}_{1}", detail.ID, ( int )RARITY_SUPERRARE ) ) as Texture2D;
		}
		if( skillIcon != null ) {
			string iconName = null;
			// A skill ID of 0 means no skill, so the icon_noskill texture is used instead of a
			// skill file name.
			if( detail.skill.ID == 0 ) {
				iconName = "icon_noskill";
			} else {
				iconName = detail.skill.filename;
			}
			skillIcon.mainTexture = Resources.Load( string.Format( "Collection/skill_icom/{0}", iconName ) ) as Texture2D;
		}
		if( powerGauge != null ) {
			powerGauge.Power = (int)detail.power;
		}
		if( imageRare != null ) {
			// A rarity outside these three cases leaves the previous sprite name in place.
			switch( detail.rarity ) {
			case MasterCharacter.RARITY.NORMAL:		imageRare.spriteName = "icon_rarity_normal";		break;
			case MasterCharacter.RARITY.RARE:		imageRare.spriteName = "icon_rarity_rare";			break;
			case MasterCharacter.RARITY.SUPER_RARE:	imageRare.spriteName = "icon_rarity_superrare";		break;
			}
		}
		if( user_detail.Unlock == false && is_buy_enable == false ) {
			imageChara.gameObject.SetActive( false );
			if( charaSecret != null ) {
				charaSecret.gameObject.SetActive( true );
			}
		} else {
			// The sprite name pads the id to two digits, so id 3 gives crisis_player_03a.
			// MakePixelPerfect then resizes the sprite to its source size.
			imageChara.spriteName = string.Format( "crisis_player_{0:00}a", charaID );
			imageChara.MakePixelPerfect();
			imageChara.gameObject.SetActive( true );
			if( charaSecret != null ) {
				charaSecret.gameObject.SetActive( false );
			}
		}

		if( tweenScale != null ) {
			tweenScale.ResetToBeginning();
			tweenScale.PlayForward();
		}
	}
}
