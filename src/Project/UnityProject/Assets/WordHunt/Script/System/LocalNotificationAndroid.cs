/*
 * Android implementation of the notification interface that forwards to TinyLocalNotification;
 * Clear has an empty body.
 */
using UnityEngine;

public class LocalNotificationAndroid : LocalNotificationServiceInterface
{
    public LocalNotificationAndroid()
    {
		Debug.Log("LocalNotificationAndroid Create.");
    }

    public void Add(int id, string title, string body, double fire_date)
    {
        TinyLocalNotification.Add (id, title, body);
        // The notification is registered first and then scheduled; fire_date is cast to int, so
        // 90.7 becomes 90.
        TinyLocalNotification.Send (id, (int)fire_date);
    }

    public void Clear()
    {

    }

    public void SetSmallIcon(string name)
    {
        TinyLocalNotification.SetSmallIcon(name);
    }
}
