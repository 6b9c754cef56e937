/*
 * Fills a friend's profile dialog through write-only properties, each of which writes straight
 * into a label, sprite or gauge. The avatar is the only part that can take more than one frame.
 * AvatorUrl stores the URL, with empty turned into null, and Open looks it up in the shared
 * texture cache. On a miss, Open starts a load and sets a flag, and Update then polls the cache
 * every frame until the texture appears. AvatorUrl therefore has to be set before Open for the
 * avatar to be fetched.
 */
using UnityEngine;

public class MenuFriendDialogManager : MenuBaseDialog
{
	//---Unity---------------------------------------------

	[SerializeField]
	UILabel labelUserName;

	[SerializeField]
	UILabel labelNekoName;

	[SerializeField]
	UILabel labelNekoLevel;

	[SerializeField]
	UISprite leaderNekoIcon;

	[SerializeField]
	UILabel labelRanking;

	[SerializeField]
	UILabel labelHighScore;

	[SerializeField]
	UILabel labelRemain;

	[SerializeField]
	MenuNikukyuPowerGauge powerGauge;

	[SerializeField]
	GameObject defaultAvator;
	
	/// <summary>
	/// アバターを表示するテクスチャ
	/// </summary>
	[SerializeField]
	UITexture pictureAvator;

	[SerializeField]
	GameObject buttonStaminaPresent;


	// ユーザー名を取得/設定
	public string UserName 
	{
		get
		{
			return this.labelUserName.text;
		}
		set
		{
			this.labelUserName.text = value;
		}
	}

	//アバター画像（Texture2D）を設定する
	public Texture2D AvatorImage
	{
		set
		{
			// A null texture falls back to the default avatar object. After either branch, exactly
			// one of the two avatar objects is active.
			if( value == null )
			{
				this.defaultAvator.SetActive(true);
				pictureAvator.gameObject.SetActive( false );
			}
			else
			{
				this.defaultAvator.SetActive(false);
				pictureAvator.gameObject.SetActive( true );
				pictureAvator.mainTexture = value;
			}
		}
	}
	//ねこID
	public int NekoId
	{
		set
		{
			int id = value;
			// Example: id 3 gives the sprite name crisis_player_03a, because D2 pads to two
			// digits. The same id indexes the master character details to get the name.
			leaderNekoIcon.spriteName = string.Format("crisis_player_{0}a", id.ToString("D2"));
			labelNekoName.text = SingletonMonoBehaviour<MasterData>.Instance.Characters.details[id].name;
		}
	}
	//ねこレベル
	public int NekoLevel
	{
		set
		{
			int level = value;
			labelNekoLevel.text = "レベル　" +  level;
		}
	}
	//お肉パワー
	public int NekoPower
	{
		set
		{
			powerGauge.Power = value;
		}
	}
	
	//ランキング
	public int Ranking
	{
		set
		{
			int ranking = value;
			labelRanking.text = ranking.ToString();
		}
	}
	//ハイスコア
	public int HighScore
	{
		set
		{
			int highscore = value;
			labelHighScore.text = highscore.ToString();
		}
	}

	//のこり人数
	public int RemainPresentNum
	{
		set
		{
			labelRemain.text = "のこり" + value.ToString() +"人";
		}
	}


	//元気をプレゼントすボタンを有効化
	public bool EnablePresentStamina
	{
		set
		{
			var buttonObject = this.buttonStaminaPresent;

			var sprite = buttonObject.GetComponent<UISprite>();
			var collider = buttonObject.GetComponent<Collider>();
			
			// Both components are optional on the button, and a missing one is skipped. So the
			// button can change its look without changing clickability, or the reverse.
			if( sprite != null )
			{
				sprite.spriteName = value ? "button_orange" : "button_gray";
			}

			if( collider != null )
			{
				collider.enabled = value;
			}
		}
	}

	private string avatorUrl;

	// アバターのURL
	public string AvatorUrl
	{
		get
		{
			return this.avatorUrl;
		}
		set
		{
			// Empty and null are both stored as null, and null is what Open tests to decide
			// whether to look up an avatar at all.
			if( string.IsNullOrEmpty( value ) )
			{
				this.avatorUrl = null;
			}
			else
			{
				this.avatorUrl = value;
			}
		}
	}

	//アバターを読み込み中かどうか
	private bool nowAvatorLoading = false;

	void Update()
	{
		// Polls the cache once per frame while a load started by Open is pending. The flag is
		// cleared only when the texture is found, so polling continues until it arrives.
		if( this.nowAvatorLoading )
		{
			Texture2D texAvator = Global.Instance.CacheTextures.SearchByUrl( this.avatorUrl );
			
			if( texAvator != null )
			{
				this.AvatorImage = texAvator;
				this.nowAvatorLoading = false;
			}
		}
	}
	
	public override void Open()
	{
		//アバター検索
		if( this.avatorUrl != null )
		{
			Texture2D texAvator = Global.Instance.CacheTextures.SearchByUrl( this.avatorUrl );

			if( texAvator != null )
			{
				this.AvatorImage = texAvator;
			}
			else
			{
				// On a cache miss the load is requested and Update takes over. The avatar is not
				// touched here, so whatever was shown before stays until the texture arrives.
				Global.Instance.CacheTextures.TextureLoad( this.avatorUrl );

				this.nowAvatorLoading = true;
			}
		}
		
		// base.Open runs after the avatar lookup, whether or not the texture was found.
		base.Open();
	}

}
