/*
 * Once, in Awake, computes one viewport rect and applies it to every fixed camera, fitting the
 * design aspect into a 0.35-sized region offset by (0.125, 0.16). It stores the pixel scale in the
 * static resolutionScale and then removes this component.
 */
using UnityEngine;

public class CameraUtility : MonoBehaviour
{
	public bool portrait = false;
	
	public Camera[] fixedCamera;
	
	public int fixWidth = 224;
	public int fixHeight = 336;
	
	/// <summary>
	/// Stays -1 until an Awake with a camera array assigns it.
	/// </summary>
	public static float resolutionScale = -1;
	
	void Awake()
	{
		int width = portrait ? fixHeight : fixWidth;
		int height = portrait ? fixWidth : fixHeight;
		
		if(fixedCamera != null)
		{
			var rect = calc_aspect(width, height, out resolutionScale);
			
			foreach(Camera cam in fixedCamera)
			{
				cam.rect = rect;
				Debug.Log(cam + " : rect = " + cam.rect);
			}
		}
		
		Destroy(this);
	}
	
	Rect calc_aspect(float width, float height, out float res_scale)
	{
		float aspect = width / height;
		
		float screen_aspect = (float)Screen.width / (float)Screen.height;
		
		// Worked example: when the screen aspect equals the design aspect, the factor is 1 and the
		// else branch runs. The rect is then x 0.125, y 0.16, width 0.35, height 0.35, and
		// res_scale = Screen.height / height.
		float aspect_factor = screen_aspect / aspect;
		
		Rect rect = new Rect(0.125f, 0.16f, 0.35f, 0.35f);
		
		float ww = 0.35f;
		float xx = 0.125f;
		float yy = 0.16f;
		if(ww > aspect_factor)
		{
			rect.x = 0f + xx;
			rect.width = ww;
			rect.y = (ww - aspect_factor) / 2f + yy;
			rect.height = aspect_factor;
			
			res_scale = (float)Screen.width / width;
		}else{
			aspect_factor = ww / aspect_factor; 
			rect.x = (ww - aspect_factor) / 2f + xx;
			rect.width = aspect_factor;
			rect.y = 0f + yy;
			rect.height = ww;
			
			res_scale = (float)Screen.height / height;
		}
		
		return rect;
	}
}
