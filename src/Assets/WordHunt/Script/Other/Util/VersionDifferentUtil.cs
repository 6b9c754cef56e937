/*
 * Handles a client version mismatch by sending the player to the store page and back to the title
 * scene.
 */
using UnityEngine;

public class VersionDifferentUtil
{
    public static void GoVersionDifferent()
    {
        Debug.Log("Version is Different.");
        string StoreURL = SingletonMonoBehaviour<Global>.Instance.StoreURL;
        // The store page opens only when a URL is set, but the Title scene loads in every case.
        if (string.IsNullOrEmpty(StoreURL) == false)
        {
            Application.OpenURL(StoreURL);
        }
        Application.LoadLevel("Title");
    }

    public static void SetGoVersionDifferentMessageBoxHandler(MenuDialogMessageBoxHandler handler)
    {
        handler.Prepare(MasterErrorMessage.MessageId.VersionDifferent);
        // The result is ignored, so any answer to the dialog leads to GoVersionDifferent.
        handler.AddEventHandler((result) =>
        {
            GoVersionDifferent();
        });
    }
}
