/*
 * Shows a dialog with a user name and an avatar picture, falling back to a default avatar object
 * when no texture is available. Open looks up the stored URL in the shared texture cache. On a
 * miss it starts a load, and Update then polls the cache every frame until the texture appears.
 * Close clears the URL, so each Open needs the URL set again first.
 */
using UnityEngine;

public class MenuAskPresentStaminaDialogManager : MenuBaseDialog {
    [SerializeField]
    private UILabel labelUserName;
    [SerializeField]
    private GameObject defaultAvator;
    [SerializeField]
    private UITexture pictureAvator;
    
    /// <summary>
    /// Set by Open when the texture was not yet cached; Update clears it once the cache returns the
    /// texture.
    /// </summary>
    private bool nowAvatorLoading = false;
    private string avatorUrl = null;

    void Update () {
        if (nowAvatorLoading) {
            Texture2D fbImage = Global.Instance.CacheTextures.
                SearchByUrl(avatorUrl);
            if (fbImage != null) {
                AvatorImage = fbImage;
                nowAvatorLoading = false;
            }
        }
    }

    public string UserName {
        set { labelUserName.text = value; }
    }

    public Texture2D AvatorImage {
        set {
            // A null texture shows the default avatar object and hides the picture.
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

    public string AvatorUrl {
        set {
            // Empty strings become null, so Open skips the cache lookup entirely.
            if (string.IsNullOrEmpty(value)) {
                avatorUrl = null;
            } else {
                avatorUrl = value;
            }
        }
    }

    public override void Open() {
        if (avatorUrl != null) {
            Texture2D fbImage = Global.Instance.CacheTextures.
                SearchByUrl(avatorUrl);
            if (fbImage != null) {
                AvatorImage = fbImage;
            } else {
                Global.Instance.CacheTextures.TextureLoad(avatorUrl);
                nowAvatorLoading = true;
            }
        }
        base.Open();
    }

    public override void Close() {
        // Cleared before base.Close so a later Open shows no stale avatar unless AvatorUrl is set
        // again.
        avatorUrl = null;
        base.Close();
    }
}
