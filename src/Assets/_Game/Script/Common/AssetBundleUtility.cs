using System.Security.Cryptography;
using UnityEngine;


public static class AssetBundleUtility
{
	const string key = "Tekitou";
	static char[] magic = key.ToCharArray();

	public static char[] Encrypt(char[] code)
	{
		var enc = new char[code.Length];
		int i = 0;
		for (int j = 0; j < code.Length; j++)
		{
			enc[j] = (char)(code[j] ^ magic[i++ % magic.Length]);
		}
		return enc;
	}
}
