using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 端末保存データ: 値を暗号化してPlayerPrefsに保存する
/// </summary>
public class ZDatabase : ZMonoSingleton<ZDatabase>
{
	private static readonly byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("ZDatabase"));

	public void WriteEnc(string key, object value)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = Key;
			byte[] data = Encoding.UTF8.GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
			byte[] encrypted = aes.EncryptCbc(data, aes.IV);
			byte[] stored = new byte[aes.IV.Length + encrypted.Length];
			aes.IV.CopyTo(stored, 0);
			encrypted.CopyTo(stored, aes.IV.Length);
			PlayerPrefs.SetString(key, Convert.ToBase64String(stored));
		}
	}

	public string ReadEncString(string key)
	{
		if (!PlayerPrefs.HasKey(key)) return string.Empty;

		byte[] stored = Convert.FromBase64String(PlayerPrefs.GetString(key));
		using (Aes aes = Aes.Create())
		{
			aes.Key = Key;
			int iv = aes.BlockSize / 8;
			return Encoding.UTF8.GetString(aes.DecryptCbc(stored.AsSpan(iv), stored.AsSpan(0, iv)));
		}
	}

	public int ReadEncInt(string key, int defaultValue)
	{
		return PlayerPrefs.HasKey(key) ? int.Parse(ReadEncString(key), CultureInfo.InvariantCulture) : defaultValue;
	}

	public float ReadEncFloat(string key, float defaultValue)
	{
		return PlayerPrefs.HasKey(key) ? float.Parse(ReadEncString(key), CultureInfo.InvariantCulture) : defaultValue;
	}

	public bool ReadEncBool(string key, bool defaultValue)
	{
		return PlayerPrefs.HasKey(key) ? bool.Parse(ReadEncString(key)) : defaultValue;
	}

	public void RemoveAllFields()
	{
		PlayerPrefs.DeleteAll();
	}
}
