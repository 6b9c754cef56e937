/*
 * Plays the arm's move animation and shows its linked arm line.
 */
using UnityEngine;

public class GameBossArm : MonoBehaviour
{
    public GameObject mArmLine;

    public void PlayMove()
    {
        GetComponent<tk2dSpriteAnimator>().Play("BossArm_Move");
        mArmLine.renderer.enabled = true;
    }
}
