using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (T)FindObjectOfType(typeof(T));
				if (instance == null)
				{
					Debug.LogError(typeof(T) + " is nothing");
				}
			}
			return instance;
		}
	}

	public static T GetInstance()
	{
		if (instance == null)
		{
			instance = (T)FindObjectOfType(typeof(T));
		}
		return instance;
	}

	protected virtual void Awake()
	{
		if (instance == null)
		{
			instance = this as T;
		}
		else if (instance != this)
		{
			Destroy(this);
		}
	}
}
