// Stands in for NGUI's UICamera (the UI's camera, which turns touches into OnClick messages; touches come
// in as the callers' own OnClick calls here) and UISpriteAnimation (steps a sprite through the atlas
// sprites named namePrefix...; the atlas art is not shipped, so it holds the prefix only).
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();

	/// <summary>The camera of the first UI camera in the scene.</summary>
	public static Camera mainCamera
	{
		get
		{
			list.RemoveAll(c => c == null);
			return list.Count > 0 ? list[0].GetComponent<Camera>() : null;
		}
	}

	void Awake() { list.Add(this); }
	void OnDestroy() { list.Remove(this); }
}

public class UISpriteAnimation : MonoBehaviour
{
	[SerializeField] string mPrefix = "";

	public string namePrefix { get => mPrefix; set => mPrefix = value; }
}
