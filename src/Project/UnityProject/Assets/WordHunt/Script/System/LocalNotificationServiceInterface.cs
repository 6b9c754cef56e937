public interface LocalNotificationServiceInterface
{
	/// <summary>
	/// ローカル通知の追加
	/// </summary>
	void Add(int id, string title, string body, double fire_date);

	/// <summary>
	/// ローカル通知の削除
	/// </summary>
	void Clear();

	/// <summary>
	/// 小アイコンの設定
	/// </summary>
	void SetSmallIcon(string name);
}
