// サーバーのステータスコード
public static class NetworkStatus
{
	public enum ResponseCode
	{
		Success = 0,
		IncorrectFormatParameter = 1005,	// パラメータの形式が正しくない
		ProfileDataNone = 1200,				// ユーザーデータがない
		ProfileDataOverflow = 1201,			// ユーザーデータが上限を超えた
		ProfileDataFormaliesError = 1204,	// ユーザーデータの不整合
		ApiKeyAcquisitionFailed = 1400,		// APIキーを取得できない
		NotAutlorization = 1401,			// 認証されていない
		ApplicaionVersionMismatch = 9500,	// バージョン違い
		ServerException = 9700,				// サーバー内部のエラー
		InProgressServerMaintenance = 9900,	// メンテナンス中
	}
}
