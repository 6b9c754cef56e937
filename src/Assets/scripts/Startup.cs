/*
 * Bootstraps a persistent CommonObject. The first Startup creates it, names it and keeps it across
 * scene loads, and every Startup then destroys itself, so later scenes find and reuse that object.
 */
using UnityEngine;

public class Startup : MonoBehaviour
{
	private const string COMMONOBJECT_NAME = "CommonObject";

	public GameObject CommonObject;

	void Awake()
	{
		if (GameObject.Find(COMMONOBJECT_NAME) == null)
		{
			Application.targetFrameRate = 60;
			Debug.Log("StartUp Awake! : " + Time.realtimeSinceStartup);
			GameObject common_object = Instantiate(CommonObject) as GameObject;
			common_object.name = COMMONOBJECT_NAME;
			DontDestroyOnLoad(common_object);
		}
		Destroy(gameObject);
	}
}
