// Stands in for NGUI's widgets (UIWidget, UISprite, UILabel, UITexture, UISpriteData): what a widget shows
// (sprite name, text, texture, colour, alpha, depth, size) kept as plain values the game reads back.
// Drawing is not rebuilt; the atlases' art is not shipped, so a sprite's atlas entry is a blank one.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;

	public Color color { get => mColor; set => mColor = value; }
	public float alpha { get => mColor.a; set => mColor.a = value; }
	public int depth { get => mDepth; set => mDepth = value; }
	public int width { get => mWidth; set => mWidth = Mathf.Max(value, 2); }
	public int height { get => mHeight; set => mHeight = Mathf.Max(value, 2); }

	public void SetDimensions(int w, int h) { width = w; height = h; }

	/// <summary>Puts the widget on whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}
}

public class UISpriteData
{
	public string name = "Sprite";
	public int height, paddingBottom;
}

public class UISprite : UIWidget
{
	[SerializeField] string mSpriteName;

	public string spriteName { get => mSpriteName; set => mSpriteName = value; }

	/// <summary>The atlas entry of the sprite shown (blank: the atlas art is not shipped); null with no sprite.</summary>
	public UISpriteData GetAtlasSprite() => string.IsNullOrEmpty(mSpriteName) ? null : new UISpriteData { name = mSpriteName };
}

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";

	public string text { get => mText; set => mText = value ?? ""; }
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	[SerializeField] Rect mRect = new Rect(0f, 0f, 1f, 1f);

	public Texture mainTexture { get => mTexture; set => mTexture = value; }
	public Rect uvRect { get => mRect; set => mRect = value; }
}
