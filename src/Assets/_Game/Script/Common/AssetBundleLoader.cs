using UnityEngine;

using System.Collections.Generic;

public class AssetBundleElement
{
	public readonly string name;
	public readonly int version;
	public AssetBundleElement(string name, int version, AssetBundle assetBundle)
	{
		this.name = name;
		this.version = version;
		this.assetBundle = assetBundle;
	}

	public AssetBundle assetBundle { get; protected set; }

	public string error { get; protected set; }

	public bool isValid { get { return string.IsNullOrEmpty(error) && assetBundle != null; } }
}

public class AssetBundleLoadableElement : AssetBundleElement
{
	public const float timeoutTime = 10.0f;

	public AssetBundleLoadableElement(string name, int version)
	: base(name, version, null)
	{
	}

	public event AssetBundleLoader.OnCompleteEvent onComplete;

	public float progress { get; private set; }

	private bool canceled = false;
	private bool suspend = false;

	public bool isSuspended { get { return suspend; } }

	public virtual System.Collections.IEnumerator DoLoad()
	{
		var uri = System.Uri.EscapeUriString(AssetBundleLoader.serverURL + name + ".php");
		var www = WWW.LoadFromCacheOrDownload(uri, version);

		progress = 0.0f;
		bool timeout = false;
		var tick = Time.realtimeSinceStartup;
		while (!www.isDone && www.error == null && !canceled)
		{
			if (www.progress > progress)
			{
				progress = www.progress;
				tick = Time.realtimeSinceStartup;
			}
			else if ((Time.realtimeSinceStartup - tick) > timeoutTime)
			{
				timeout = true;
				break;
			}

			yield return null;
		}

		if (!string.IsNullOrEmpty(www.error))
		{
			error = string.Copy(www.error);
		}
		else if (canceled)
		{
			error = "canceled";
		}
		else if (timeout)
		{
			error = "timed out";
		}

		if (!string.IsNullOrEmpty(error))
		{
			AssetBundleLoader.Instance.lastError = error;
		}
		else
		{
			while (suspend)
				yield return null;
		}

		assetBundle = www.assetBundle;
		www.Dispose();
		if (onComplete != null)
		{
			onComplete(this);
		}
	}

	public void Cancel()
	{
		canceled = true;
	}
	public void Suspend()
	{
		suspend = true;
	}
	public void Resume()
	{
		suspend = false;
	}
}

public class AssetBundleLoader : SingletonMonoBehaviour<AssetBundleLoader>
{
	public static string serverURL { get; private set; }
	public bool isLoading { get { return (queue.Count > 0 || currentElement != null); } }
	public bool isSuspended { get { return suspend; } }
	public float progress { get { return (currentElement == null) ? 1.0f : currentElement.progress; } }
	public string lastError
	{
		get { return lastError_; }
		set
		{
			lastError_ = value;
			if (!string.IsNullOrEmpty(lastError_))
			{
				suspend = true;
			}
		}
	}
	public int numberOfFilesInQueue { get { return queue.Count; } }
	public int nuberOfFileReferences { get { return assetList.Count; } }

	Dictionary<string, int> versionList = new Dictionary<string, int>();
	Dictionary<string, AssetBundle> assetList = new Dictionary<string, AssetBundle>();
	Queue<AssetBundleLoadableElement> queue = new Queue<AssetBundleLoadableElement>();
	AssetBundleLoadableElement currentElement;
	bool suspend = false;
	string lastError_;

	void OnDestroy()
	{
		UnloadAll();
		ClearQueue();

		StopCoroutine("DoUpdate");

		Destroy(gameObject);
	}

	void Update()
	{
		if (queue.Count > 0 && currentElement == null && !suspend)
		{
			StartCoroutine("DoUpdate");
		}
	}

	public static void Request(string assetName, OnCompleteEvent onComplete = null, Option option = Option.None)
	{
		Instance.Request_(assetName, onComplete, option);
	}
	public static void LoadLevel(string assetName, string levelName)
	{
		Instance.Request_(assetName, (element) =>
		{
			if (element.isValid)
			{
				Application.LoadLevel(levelName);
			}
		}, Option.None);
	}

	public bool Contains(string assetName)
	{
		return assetList.ContainsKey(assetName);
	}

	public AssetBundle Get(string assetName)
	{
		return (assetList.ContainsKey(assetName)) ? assetList[assetName] : null;
	}

	public Dictionary<string, AssetBundle> ExportDictionary()
	{
		return new Dictionary<string, AssetBundle>(assetList);
	}

	public void ImportDictionary(Dictionary<string, AssetBundle> dictionary)
	{
		foreach (var pair in dictionary)
		{
			if (pair.Value == null)
				continue;

			if (!assetList.ContainsKey(pair.Key))
			{
				assetList.Add(pair.Key, pair.Value);
			}
		}
	}

	public void ClearQueue()
	{
		if (currentElement != null)
		{
			currentElement.Cancel();
			currentElement = null;
		}

		queue.Clear();
	}

	public void UnloadAll()
	{
		foreach (var assetBundle in assetList.Values)
		{
			assetBundle.Unload(false);
		}

		assetList.Clear();
	}
	public void Unload(string assetName)
	{
		if (assetList.ContainsKey(assetName))
		{
			assetList[assetName].Unload(false);
			assetList.Remove(assetName);
		}
	}

	public void SetVersionInfo(Dictionary<string, int> dictionary)
	{
		if (dictionary == null)
		{
			versionList.Clear();
		}
		else
		{
			versionList = dictionary;
		}
	}

	public void Suspend()
	{
		suspend = true;
		if (currentElement != null)
			currentElement.Suspend();
	}
	public void Resume()
	{
		suspend = false;
		if (currentElement != null)
			currentElement.Resume();
	}

	public static AssetBundleLoader CreateInstance()
	{
		var instance = GameObject.FindObjectOfType(typeof(AssetBundleLoader)) as AssetBundleLoader;
		if (instance != null)
			return instance;
		var go = new GameObject()
		{
			name = "AssetBundleLoader"
		};
		return go.AddComponent<AssetBundleLoader>();
	}

	public static void SetServerURL(string newURL)
	{
		serverURL = newURL;
	}

	AssetBundleLoadableElement FindInQueue(string assetName)
	{
		foreach (var element in queue)
		{
			if (element.name == assetName)
				return element;
		}

		return null;
	}

	int GetVersionNumber(string assetName)
	{
		return (versionList.ContainsKey(assetName)) ? versionList[assetName] : 0;
	}

	System.Collections.IEnumerator DoUpdate()
	{
		while (queue.Count > 0)
		{
			while (suspend)
				yield return null;

			currentElement = queue.Dequeue();
			yield return StartCoroutine(currentElement.DoLoad());
		}

		currentElement = null;
	}

	void OnLoaded(AssetBundleElement element)
	{
		if (element.isValid && !assetList.ContainsKey(element.name))
			assetList.Add(element.name, element.assetBundle);
	}

	void Request_(string assetName, OnCompleteEvent onComplete, Option option)
	{
		if (assetList.ContainsKey(assetName))
		{
			if (onComplete != null)
				onComplete(new AssetBundleElement(assetName, GetVersionNumber(assetName), assetList[assetName]));
		}
		else
		{
			var element = FindInQueue(assetName);
			if (element == null)
			{
				element = new AssetBundleLoadableElement(assetName, GetVersionNumber(assetName));
				if ((option & Option.DontReferAssetBundle) == 0)
				{
					element.onComplete += OnLoaded;
				}
				queue.Enqueue(element);
			}

			if (onComplete != null)
			{
				element.onComplete += onComplete;
			}
		}
	}

	public delegate void OnCompleteEvent(AssetBundleElement element);

	public enum Option
	{
		None = 0,

		DontReferAssetBundle = (1 << 0),
	}
}
