/*
 * Wraps the eye animator; Init must run first to fetch the animator, enable the renderer and start
 * with the eyes closed.
 */
using UnityEngine;

public class GameBossEyes : MonoBehaviour {
    tk2dSpriteAnimator anim;

    public void Init() {
        anim = GetComponent<tk2dSpriteAnimator>();
        gameObject.renderer.enabled=true;
        CloseEyes();
    }

    public void OpenEyes() {
        anim.Play("EyesOpen");
    }

    public void CloseEyes() {
        anim.Play("EyesClose");
    }
}
