/*
 * Destroys ads, disables back-key quitting, then loads the Maintenance scene.
 */
using UnityEngine;

public class MaintenanceUtil
{
    public static void GoMaintenance()
    {
        AdManager.AdDestroy();
        BackKeyChecker.EnableQuit = false;
        Application.LoadLevel("Maintenance");
    }
}
