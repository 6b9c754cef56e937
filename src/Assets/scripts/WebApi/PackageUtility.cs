// アプリのパッケージ情報

public static class PackageUtility
{
	// パッケージのバージョン名（サーバーへ送り、ストアの最新版と照合される）
	public static string version
	{
		get { return "1.0.0"; }
	}
}
