/*
 * Fills the profile dialog from the current user's data each time it opens. This covers the name,
 * play and destroy counts, high score, the leader character's stand image, name, level and power
 * gauge, and an avatar picture. The avatar comes from the shared texture cache by AvatorUrl. When
 * it is not cached yet, Open starts a load and Update polls the cache every frame until the
 * texture appears.
 */
using System;
using UnityEngine;
using Network;
using NetworkHelper;

/// <summary>
/// プロフィールダイアログ制御
/// </summary>
public class MenuProfileDialogManager : MenuBaseDialog
{
    [SerializeField]
    private UILabel labelUserName;

	[SerializeField]
	private UILabel labelPlayCount;

    [SerializeField]
    private UILabel labelHighScore;

    [SerializeField]
    private UILabel labelMaxDestroyCount;

    [SerializeField]
    private UILabel labelTotalDestroyCount;

    [SerializeField]
    private UILabel labelLeaderNekoName;

    [SerializeField]
    private UILabel labelLeaderNekoLevel;

    [SerializeField]
    private UISprite leaderNekoIcon;

    [SerializeField]
    private MenuNikukyuPowerGauge powerGauge;

    [SerializeField]
    private GameObject defaultAvator;

    [SerializeField]
    private UITexture pictureAvator;

    private String avatorUrl;
    private bool nowAvatorLoading = false;

    [SerializeField]
    private UILabel debugUserId;

    /// <summary>
    /// A null texture shows the default avatar. Any other texture hides the default and shows the
    /// picture with that texture.
    /// </summary>
    public Texture2D AvatorImage{
        set{
            if (value == null) {
                defaultAvator.SetActive(true);
                pictureAvator.gameObject.SetActive(false);
            } else {
                defaultAvator.SetActive(false);
                pictureAvator.gameObject.SetActive(true);
                pictureAvator.mainTexture = value;
            }
        }
    }
    public String AvatorUrl{
        get{
            return avatorUrl;
        }
        set{ 
            // Empty strings are stored as null, so Open treats them the same as no URL.
            if (String.IsNullOrEmpty(value)) {
                this.avatorUrl = null;
            } else {
                this.avatorUrl = value;
            }
        }
    }

	public override void Open(){

        labelUserName.text = SingletonMonoBehaviour<Global>.Instance.User.UserName;
		labelPlayCount.text = SingletonMonoBehaviour<Global>.Instance.User.PlayCount.ToString();
		labelHighScore.text = SingletonMonoBehaviour<Global>.Instance.User.HighScore.ToString();
        labelMaxDestroyCount.text = SingletonMonoBehaviour<Global>.Instance.User.DestroyMax.ToString();
        labelTotalDestroyCount.text = SingletonMonoBehaviour<Global>.Instance.User.DestroyTotal.ToString();

		CharacterData.Detail leader = SingletonMonoBehaviour<Global>.Instance.User.Leader;
        MenuUtility.SetNekoStandImage(leaderNekoIcon, leader.Id);

        labelLeaderNekoName.text = leader.Name;
		labelLeaderNekoLevel.text = "レベル　" + leader.Level;

		// The gauge power comes from the master data for the leader's ID, truncated to int. The
		// gauge's Power setter clamps it to its maximum.
		MasterCharacter.Detail leader_neko_pow = SingletonMonoBehaviour<MasterData>.Instance.Characters.FindID (leader.Id);
		powerGauge.Power = (int)(leader_neko_pow.power);

        this.debugUserId.text = String.Empty;
        
        if(!String.IsNullOrEmpty(avatorUrl)){
            Texture2D texture = SingletonMonoBehaviour<Global>.Instance.CacheTextures.SearchByUrl(avatorUrl);
            if(texture != null){
                AvatorImage = texture;
            }else{
                SingletonMonoBehaviour<Global>.Instance.CacheTextures.TextureLoad(avatorUrl);
                nowAvatorLoading = true;
            }
        }else{
            // Without a URL, the default avatar is shown.
            AvatorImage = null;
        }

		// The base Open runs only after all labels and images are filled.
		base.Open();
	}

    void Update(){
        // Polling stops once the cache returns a texture. Until then the avatar shown before stays
        // unchanged.
        if(this.nowAvatorLoading){
            Texture2D texture = SingletonMonoBehaviour<Global>.Instance.CacheTextures.SearchByUrl(avatorUrl);
            if(texture != null){
                AvatorImage = texture;
                nowAvatorLoading = false;
            }
        }
    }


}
