// Stands in for 2D Toolkit's camera (tk2dCamera): a pixel-perfect orthographic camera, one unit a pixel of the
// screen; the game reaches its Camera.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
	void Awake()
	{
		Camera view = GetComponent<Camera>();
		view.orthographic = true;
		view.orthographicSize = Screen.height / 2f;
	}
}
