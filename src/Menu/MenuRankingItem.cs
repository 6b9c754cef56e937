/*
 * One row of a ranking list: its setters write rank, score, name, leader icon, level and stage
 * name into labels and a sprite. The avatar is set through AvatorUrl and then
 * StartLoadAvatorImage, which uses a cached texture at once or starts a load through the shared
 * texture cache and lets Update poll that cache each frame until the texture arrives.
 * SetActiveRequireFacebookLogin switches the row between its normal contents and a login prompt.
 */
using UnityEngine;

public class MenuRankingItem : MonoBehaviour {
	[SerializeField]
	public UILabel labelRank;
	[SerializeField]
	public UILabel labelScore;
	[SerializeField]
	public UILabel labelUserName;
	[SerializeField]
	private UITexture pictureAvator;
	[SerializeField]
	private GameObject defaultAvator;
	[SerializeField]
	private UISprite leaderNekoSprite;
	[SerializeField]
	private UILabel labelRequireFacebookLogin;
	[SerializeField]
	private GameObject loginContents;
	[SerializeField]
	private GameObject loginRequireContents;
	[SerializeField]
	private UILabel labelStageName;

	[SerializeField]
	private UILabel labelDifficulty;

	/// <summary>
	/// Kept on the row so click handlers can find the ranking entry behind it.
	/// </summary>
	public uint UserId;

	public string FacebookId;

	private int leaderNekoId;
	private int leaderNekoLevel;
	private int difficulty;
	private string avatorUrl;
	/// <summary>
	/// Set by StartLoadAvatorImage when a load is started and cleared by Update once the cache
	/// returns the texture.
	/// </summary>
	private bool nowAvatorLoading = false;
	//===============================================================================
	//
	//===============================================================================
	void Update() {
		// Polls the shared cache by URL every frame while a load is pending; the row itself
		// receives no callback from the load.
		if (nowAvatorLoading) {
			var texture = Global.Instance.CacheTextures.SearchByUrl(avatorUrl);
			if (texture != null) {
				// 読み込んだ画像はプロパティ経由で設定(デフォルト和人の切り替え)
				this.AvatorImage = texture;
				nowAvatorLoading = false;
			}
		}
	}

	//===============================================================================
	//
	//===============================================================================
	public int Rank {
		set {			
			// A rank of 0 is shown as "--" rather than as a number.
			if (value == 0) {
				this.labelRank.text = "--";
			} else {
				this.labelRank.text = value.ToString();
			}
		}
	}
	
	//===============================================================================
	//
	//===============================================================================
	public int Score {
		set {
			this.labelScore.text = value.ToString();
		}
	}

	//===============================================================================
	//
	//===============================================================================
	public Texture2D AvatorImage {
		set {
			// Assigns the texture to the avatar picture and then switches which of the avatar
			// picture and the default avatar object is active.
			this.pictureAvator.mainTexture = value;
			value = null;

			if (value) {
				// デフォルト和人を表示
				this.defaultAvator.SetActive(true);
				this.pictureAvator.gameObject.SetActive(false);
			} else {
				// 読み込んだ画像を表示
				this.defaultAvator.SetActive(false);
				this.pictureAvator.gameObject.SetActive(true);
			}
		}
	}

	//===============================================================================
	//
	//===============================================================================
	public int LeaderNekoId {
		set {
			this.leaderNekoId = value;
			// The sprite name is built from a two-digit id, so 3 gives playercat_icon_03 and 12
			// gives playercat_icon_12.
			this.leaderNekoSprite.spriteName = "playercat_icon_" + this.leaderNekoId.ToString("D2");
		}
	}

	//===============================================================================
	//
	//===============================================================================
	public int LeaderNekoLevel {
		set {
			this.leaderNekoLevel = value;
			// LeaderNekoLevel and StageLevel both write to labelDifficulty, so the value set last
			// is the one shown; rows without that label skip the text.
			if (this.labelDifficulty != null) {
				this.labelDifficulty.text = this.leaderNekoLevel.ToString();
			}
		}
	}

	//===============================================================================
	//
	//===============================================================================
	public int StageLevel {
		set {
			this.difficulty = value;
			if (this.labelDifficulty != null) {
				this.labelDifficulty.text = this.difficulty.ToString();
			}
		}
	}

	//===============================================================================
	//
	//===============================================================================
	public string UserName {
		set {
			this.labelUserName.text = value;
		}
	}

	//===============================================================================
	//
	//===============================================================================
	public string AvatorUrl {
		set {
			// Empty strings are stored as null so the single null check in StartLoadAvatorImage
			// covers both empty and null.
			if (string.IsNullOrEmpty(value)) {
				// 空文字が来たらnullにしておく
				this.avatorUrl = null;
			} else {
				this.avatorUrl = value;
			}
		}
	}

	//===============================================================================
	//
	//===============================================================================
	public int StageId {
		set {
			// Rows without a stage label ignore the id entirely.
			if (labelStageName == null) {
				return;
			}
			var stage = MasterData.Instance.StageInformation.FindID(value);
			// An id with no stage record clears the label instead of leaving the old name.
			if (stage != null) {
				var stageName = stage.Name;
				this.labelStageName.text = stageName;
			} else {
				this.labelStageName.text = null;
			}
		}
	}

	//===============================================================================
	//
	//===============================================================================
	public void SetActiveRequireFacebookLogin(bool is_active) {
		// Each container is optional and toggled only if assigned; true shows the login prompt and
		// hides the normal contents, false does the reverse.
		if (is_active) {
			if (loginRequireContents != null) {
				this.loginRequireContents.SetActive(true);
			}
			if (loginContents != null) {
				this.loginContents.SetActive(false);
			}
		} else {
			if (loginRequireContents != null) {
				this.loginRequireContents.SetActive(false);
			}
			if (loginContents != null) {
				this.loginContents.SetActive(true);
			}
		}
	}

	//===============================================================================
	//
	//===============================================================================
	public void StartLoadAvatorImage() {
		// Does nothing when no URL was set, which leaves the avatar as it was.
		if (avatorUrl != null) {
			// ロード済みテクスチャに無ければ読み込みを開始して、処理が終わるまで待機する
			var texture = Global.Instance.CacheTextures.SearchByUrl(avatorUrl);
			if (texture != null) {
				// キャッシュテクスチャにあるならプロパティ経由で適用
				this.AvatorImage = texture;
			} else {
				// 無いならロードスタート
				Global.Instance.CacheTextures.TextureLoad(avatorUrl);
				// The load has started but the texture is not there yet, so Update takes over and
				// applies it once it appears in the cache.
				nowAvatorLoading = true;
			}
		}
	}
}
