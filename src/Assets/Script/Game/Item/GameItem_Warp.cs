/*
 * Pickup whose only action is the common get effect.
 */
using UnityEngine;

public class GameItem_Warp : GameItemBase {




    protected override void OnGet(GameObject obj)
    {
        base.OnGet(obj);
 
    }

    
}
