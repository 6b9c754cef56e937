/*
 * A flame child that starts hidden, with z set to 1 for UNDER and -1 for OVER. PlayFire shows it
 * only when the requested direction matches its own and hides it otherwise.
 */
using UnityEngine;

public class GameBossFire : GameEnemyChildObjectBase {
    public enum FIRE_DIRECTION
    {
        OVER,
        UNDER,
    }

    [SerializeField]
    public FIRE_DIRECTION fireDir;

    protected override void ObjInit() {
		base.ObjInit();
        isVisible = false;
        if(fireDir==FIRE_DIRECTION.UNDER) {
            currentPos.z = 1f;
        } else {
            currentPos.z = -1f;
        }
    }

	public void PlayFire(GameBossFire.FIRE_DIRECTION dir) {
        if(fireDir==dir) {
            isVisible = true;
        } else {
            isVisible = false;
        }
    }
}
