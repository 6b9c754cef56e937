// Stands in for 2D Toolkit's sprites (tk2dBaseSprite, tk2dSprite, tk2dSlicedSprite, tk2dClippedSprite,
// tk2dTiledSprite, tk2dSpriteFromTexture): only the members the game calls. The sprite collection's art is not
// here: each sprite name the game asks for is a sprite of the collection (its id given on first use), a blank
// 64 pixel square; what the game reads back (the sprite shown, color, scale, bounds, dimensions, clip rect) is
// kept, and a BoxCollider on the sprite's object is sized to the sprite as tk2d does.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>The size of a blank sprite of the collection, in pixels (one unit a pixel).</summary>
	const float BlankSpriteSize = 64f;
	static readonly List<string> spriteNames = new List<string>();

	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	[SerializeField] int _spriteId;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; UpdateCollider(); }
	}

	public int GetSpriteIdByName(string name)
	{
		int id = spriteNames.IndexOf(name);
		if (id < 0) { spriteNames.Add(name); id = spriteNames.Count - 1; }
		return id;
	}

	public void SetSprite(int newSpriteId)
	{
		_spriteId = newSpriteId;
		UpdateCollider();
	}

	public bool SetSprite(string spriteName)
	{
		SetSprite(GetSpriteIdByName(spriteName));
		return true;
	}

	/// <summary>The sprite's size before scale, in local units.</summary>
	protected virtual Vector2 SpriteSize => new Vector2(BlankSpriteSize, BlankSpriteSize);

	public Bounds GetBounds()
	{
		Vector2 s = SpriteSize;
		return new Bounds(Vector3.zero, new Vector3(s.x * Mathf.Abs(_scale.x), s.y * Mathf.Abs(_scale.y), 0f));
	}

	protected void UpdateCollider()
	{
		BoxCollider box = gameObject != null ? GetComponent<BoxCollider>() : null;
		if (box == null) return;
		Vector3 size = GetBounds().size;
		box.size = new Vector3(size.x, size.y, Mathf.Max(box.size.z, BlankSpriteSize));
	}

	void Awake()
	{
		UpdateCollider();
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 _dimensions = new Vector2(50f, 50f);

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; UpdateCollider(); }
	}

	protected override Vector2 SpriteSize => _dimensions;
}

public class tk2dTiledSprite : tk2dBaseSprite
{
	[SerializeField] Vector2 _dimensions = new Vector2(50f, 50f);

	public Vector2 dimensions
	{
		get { return _dimensions; }
		set { _dimensions = value; UpdateCollider(); }
	}

	protected override Vector2 SpriteSize => _dimensions;
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	[SerializeField] Rect _clipRect = new Rect(0f, 0f, 1f, 1f);

	/// <summary>The part of the sprite shown, in 0..1 of its width and height.</summary>
	public Rect ClipRect
	{
		get { return _clipRect; }
		set { _clipRect = value; }
	}
}

/// <summary>A sprite made at run time from a texture.</summary>
public class tk2dSpriteFromTexture : MonoBehaviour
{
	public Texture texture;

	/// <summary>Builds the sprite from the texture: the object's sprite then shows it.</summary>
	public void ForceBuild()
	{
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>() ?? gameObject.AddComponent<tk2dSprite>();
		if (texture != null) sprite.SetSprite(texture.name);
	}
}
