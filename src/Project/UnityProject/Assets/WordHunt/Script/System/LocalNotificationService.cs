/*
 * Static entry point for local notifications that logs Add and Clear and forwards every call to
 * one implementation object created when the type is first used.
 */
using UnityEngine;

public static class LocalNotificationService
{
	/// <summary>
	/// The field's type is the concrete Android class, so the same implementation is used on every
	/// platform.
	/// </summary>
	static LocalNotificationAndroid implement = new LocalNotificationAndroid();

	/// <summary>
	/// ローカル通知の追加
	/// </summary>
	public static void Add(int id, string title, string body, double fire_date)
    {
        Debug.Log("LocalNotification Title: " + title + " FireDate: " + fire_date);
        implement.Add(id, title, body, fire_date);
    }

	/// <summary>
	/// ローカル通知の削除
	/// </summary>
	public static void Clear()
    {
        Debug.Log("LocalNotification Clear");
        implement.Clear();
    }

	/// <summary>
	/// 小アイコンの設定
	/// </summary>
	public static void SetSmallIcon(string name)
    {
        implement.SetSmallIcon(name);
    }
}
