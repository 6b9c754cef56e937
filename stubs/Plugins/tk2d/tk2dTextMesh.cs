// Stands in for 2D Toolkit's text mesh (tk2dTextMesh): the text, its color and the number of characters it
// shows. Drawing is not rebuilt.
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class tk2dTextMesh : MonoBehaviour
{
	[SerializeField] string _text = "";
	[SerializeField] Color _color = Color.white;
	[SerializeField] int _maxChars = 16;

	public string text
	{
		get { return _text; }
		set { _text = value ?? ""; }
	}

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	/// <summary>How many characters the mesh shows; the text beyond them is not drawn.</summary>
	public int maxChars
	{
		get { return _maxChars; }
		set { _maxChars = value; }
	}
}
