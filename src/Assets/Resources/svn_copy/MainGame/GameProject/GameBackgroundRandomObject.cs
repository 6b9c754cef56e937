/*
 * Moves one decorative sprite by a randomized velocity while scrolling is on, optionally spinning
 * it. Once it drops below RespawnLine it is re-rolled from Setting. Awake subscribes to the
 * controller's events so the controller's ScrollStart and ScrollStop toggle it, and Start gives
 * the first random placement, rotation, scale, speed and sprite.
 */
using UnityEngine;

public class GameBackgroundRandomObject : MonoBehaviour 
{
	public GameBackgroundRandomObjectController ObjectController;
	public GameBackgroundRandomObjectSetting Setting;
	public Vector3 Speed;
	private float rotationSpeed;

	bool isScrolling;
	
	public void ScrollStart()
	{
		isScrolling = true;
	}
	
	public void ScrollStop()
	{
		isScrolling = false;
	}
	
	void ScrollParts()
	{
		Vector3 scroll = transform.localPosition;
		scroll += Speed * Time.deltaTime;

		if(Setting.IscontinuousRotation)
		{
			this.transform.Rotate(0.0f, 0.0f, rotationSpeed * Time.deltaTime);
		}

		if(scroll.y < Setting.RespawnLine)
		{
			// Initialize re-rolls rotation, scale, speed and sprite here. The position it sets is
			// replaced by the respawn-range position on the next line.
			Initialize();
			scroll = Setting.GetRespawnPosition();
		}

		transform.localPosition = scroll;
	}

	void Initialize()
	{
		transform.localPosition = Setting.GetInitializeSpawnPosition();
		transform.localRotation = Setting.GetInitializeRotation();
		
		if(Setting.IscontinuousRotation)
		{
			this.rotationSpeed	= Setting.GetRotationSpeed();
		}
		float scale = Setting.GetScale();
		transform.localScale = new Vector3(scale,scale,1f);
		Speed = Setting.GetSpeed();

		// Uses a tk2dSprite if present, otherwise a UISprite. With neither component, no sprite
		// name is applied.
		tk2dSprite sprite = this.GetComponent<tk2dSprite>();
		if (sprite != null) {
			sprite.SetSprite(Setting.GetSpriteName());
		} else {

			UISprite uisprite = this.GetComponent<UISprite>();
			if(uisprite != null) {
				uisprite.spriteName = Setting.GetSpriteName();
			}
		}
	}

	void Awake()
	{
		if (ObjectController != null) {
			ObjectController.OnScrollStart += ScrollStart;
			ObjectController.OnScrollStop  += ScrollStop;
		}
	}
	
	void Start () {
		Initialize();
	}
	
	void Update () {
		if(isScrolling)
		{
			ScrollParts();
		}
	}
}
