/*
 * Caches textures downloaded by URL. TextureLoad registers a Detail and starts a download
 * coroutine. SearchByUrl returns the texture once it has arrived and null before that or after a
 * failure. Refresh drops expired entries so the same URL can be requested again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TextureCacheManager : MonoBehaviour
{
    [SerializeField]
    private Dictionary<string, Detail> cachedList;

    [System.Serializable]
    public class Detail
    {
        public bool IsDone;
        public string Error;
        public float LoadTime;
        public string Url;
        public Texture2D CacheTexture;

        public Detail(string url)
        {
            IsDone = false;
            Url = url;
            LoadTime = 0.0f;
        }

        /// <summary>
        /// Unfinished loads never expire. A finished load whose LoadTime is still 0 has failed and
        /// expires at once. A successful load expires 14400 seconds (4 hours) after it finished.
        /// </summary>
        public bool IsExpired()
        {
            if (IsDone == false) return false;

            if(LoadTime == 0)
            {
                return true;
            }

            if (Time.realtimeSinceStartup - LoadTime > 60 * 60 * 4)
            {
                return true;
            }
            return false;
        }
    }

    public Texture2D SearchByUrl(string url)
    {
        if (string.IsNullOrEmpty(url)) return null;
        if (cachedList == null) return null;
        if (!cachedList.ContainsKey(url)) return null;
      
        return cachedList[url].CacheTexture;
    }

    IEnumerator DoTextureLoad(Detail detail)
    {
        WWW www = new WWW(detail.Url);
        yield return www;
       
        // IsDone is set on failure too, so a failed entry becomes eligible for removal by Refresh.
        detail.IsDone = true;
        if (string.IsNullOrEmpty(www.error))
        {
            detail.LoadTime = Time.realtimeSinceStartup;
            detail.CacheTexture = www.texture;
        }
        else
        {
            detail.Error = www.error;
            Debug.Log(www.error);
        }
    }

    public void TextureLoad(string url)
    {
        if (cachedList == null)
        {
            cachedList = new Dictionary<string, Detail>();
        }
        // A URL that is already present, finished or not, is not requested again until Refresh
        // removes it.
        if (cachedList.ContainsKey(url)) return;
        
        Detail new_detail = new Detail(url);
        cachedList.Add(url, new_detail);
        StartCoroutine("DoTextureLoad", new_detail);

    }

    public void Refresh()
    {
        if (cachedList == null) return;

        // Keys are gathered first because removing from the dictionary while enumerating it would
        // throw.
        List<string> removeList = new List<string>();
        foreach(Detail detail in cachedList.Values)
        {
            if(detail.IsExpired())
            {
                removeList.Add(detail.Url);
            }
        }

        foreach(string url in removeList)
        {
            cachedList.Remove(url);
        }
        
    }
}
