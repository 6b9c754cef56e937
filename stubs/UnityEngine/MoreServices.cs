// Engine stand-in, platform services: WWW.LoadFromCacheOrDownload with its cache and the asset bundle a download
// holds, WWW.EscapeURL with an encoding, and Social (the platform's game service). No game service is reached
// here: by default Social answers "not signed in", to sign-in and to every report. Only a test's own call
// (Social.SignsIn) lets the local user sign in; a report is then recorded and answered as a success.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public partial class WWW
	{
		AssetBundle downloadedBundle;

		/// <summary>Downloads the file unless this version of it is in the cache (Application.temporaryCachePath/WWW).</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url, version);

		WWW(string url, int version)
		{
			this.url = url;
			string file = Path.Combine(Application.temporaryCachePath, "WWW", Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(url))) + "." + version);
			task = LoadOrFetch(file);
		}

		async Task LoadOrFetch(string file)
		{
			if (File.Exists(file))
			{
				bytes = File.ReadAllBytes(file);
				return;
			}
			await Fetch(Engine.GameServerUrl(url), null, null).ConfigureAwait(false);
			if (error != null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			File.WriteAllBytes(file, bytes);
		}

		/// <summary>The asset bundle that the download holds (null until done, or on an error).</summary>
		public AssetBundle assetBundle
		{
			get
			{
				if (downloadedBundle is null && isDone && error == null && bytes.Length > 0)
					downloadedBundle = new AssetBundle { name = url, Bytes = bytes };
				return downloadedBundle;
			}
		}

		public static string EscapeURL(string s, Encoding e) => HttpUtility.UrlEncode(s ?? "", e);
	}

	public partial class AssetBundle : Object
	{
		/// <summary>The bundle's content as downloaded (empty once unloaded).</summary>
		public byte[] Bytes = new byte[0];

		public void Unload(bool unloadAllLoadedObjects) => Bytes = new byte[0];
	}

	public static partial class Social
	{
		static readonly LocalUser user = new LocalUser();
		public static ILocalUser localUser => user;
		/// <summary>The achievement ids the game reported progress for (answered as a success while signed in, else as failed).</summary>
		public static readonly List<string> ReportedAchievements = new List<string>();

		/// <summary>Whether the local user signs in when asked: false by default. Only a test's call sets it; setting it signs out.</summary>
		public static bool SignsIn
		{
			get => user.signsIn;
			set { user.signsIn = value; user.authenticated = false; }
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			ReportedAchievements.Add(achievementID);
			callback?.Invoke(user.authenticated);
		}

		public static void ShowAchievementsUI() { }

		class LocalUser : ILocalUser
		{
			public bool signsIn;
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback) => callback?.Invoke(authenticated = signsIn);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}
