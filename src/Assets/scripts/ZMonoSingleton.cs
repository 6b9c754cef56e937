using UnityEngine;

public class ZMonoSingleton<T> : MonoBehaviour where T : ZMonoSingleton<T>
{
	private static T m_instance;

	public static T instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = (T)FindObjectOfType(typeof(T));
				if (m_instance == null)
				{
					GameObject obj = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(obj);
					m_instance = obj.AddComponent<T>();
				}
			}
			return m_instance;
		}
	}
}
