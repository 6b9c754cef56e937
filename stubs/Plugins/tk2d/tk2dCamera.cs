// Stands in for 2D Toolkit's camera (tk2dCamera): a pixel-perfect camera; the game reaches its Camera.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
}
