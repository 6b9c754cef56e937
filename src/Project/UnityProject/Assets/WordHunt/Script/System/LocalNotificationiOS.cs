/*
 * Notification implementation whose methods have empty bodies; apart from the constructor's log
 * line, its calls have no effect.
 */
using UnityEngine;

public class LocalNotificationiOS : LocalNotificationServiceInterface
{
    public LocalNotificationiOS()
    {
		Debug.Log("LocalNotificationiOS Create.");
    }

    public void Add(int id, string title, string body, double fire_date)
    {
       
    }

    public void Clear()
    {
    }

    public void SetSmallIcon(string name)
    {
    }
}
