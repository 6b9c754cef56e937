/*
 * Starts the effect on each GameBossNaviWeakFrame child, passing 0, 1, 2 and so on in
 * GetComponentsInChildren order.
 */
using UnityEngine;

public class GameBossNavi : MonoBehaviour {

    public void PlayWeakFrame() {
        GameBossNaviWeakFrame[] mNaviFrames = transform.GetComponentsInChildren<GameBossNaviWeakFrame>();
        int cnt=0;
        foreach(GameBossNaviWeakFrame mNaviFrame in mNaviFrames) {
            mNaviFrame.PlayEffect(cnt);
            cnt++;
        }

    }
}
