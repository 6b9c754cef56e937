/*
 * Notification implementation that schedules nothing and only writes each call to the Unity log.
 */
using UnityEngine;

public class LocalNotificationOther : LocalNotificationServiceInterface
{
    public LocalNotificationOther()
    {
		Debug.Log("LocalNotificationOther Create.");
    }

    public void Add(int id, string title, string body, double fire_date)
    {
		Debug.Log("LocalNotification Add: " + title + " : " + body);
    }

    public void Clear()
    {
		Debug.Log("LocalNotification Clear");
    }

    public void SetSmallIcon(string name)
    {
		Debug.Log("LocalNotification SetSmallIcon");
    }
}
