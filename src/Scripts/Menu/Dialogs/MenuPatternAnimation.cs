/*
 * Steps a UISprite through a list of named frames while playing, showing each frame for its own
 * time and looping at the end. Stop returns to frame 0.
 */
using UnityEngine;

/// <summary>
/// メニュー パターン アニメーション スプライトコンポーネント用
/// </summary>
public class MenuPatternAnimation : MonoBehaviour
{

    [System.Serializable]
    public class Frame{
        public string SpriteName;
        public float FrameTime;
    }

    public UISprite Target;
    public Frame[] Frames;
    
    private bool isPlay = false;
    private int frameNo;
    private float progressTime;
    private float targetTime;

	// Use this for initialization
	void Start () {
        if (Target == null) {
            Target = gameObject.GetComponent<UISprite>();
            if(Target == null){
                Debug.LogError("UISprite not found!");
            }
        }

        this.progressTime = 0;
        this.targetTime = 0;
        SetFrame(0);
        isPlay = false;
	}

    private void SetFrame(int frame_no){
        this.frameNo = frame_no;
        // Subtracting the previous frame's time carries the overshoot forward. With a target of
        // 0.1 and progress of 0.13, the next frame starts at 0.03.
        this.progressTime = this.progressTime - this.targetTime;
        this.targetTime = Frames[frame_no].FrameTime;
        Target.spriteName = Frames[frame_no].SpriteName;
    }

    public void Play(){
        isPlay = true;
    }

    public void Stop(){
        isPlay = false;
        SetFrame(0);
        this.progressTime = 0;
    }

    void Update(){

        if(!isPlay){
            return;
        }
        this.progressTime += Time.deltaTime;
        if(this.progressTime > this.targetTime){
            this.frameNo++;
            // Wraps to the first frame after the last one, so the animation keeps looping until
            // Stop.
            if(this.frameNo >= Frames.Length){
                frameNo = 0;
            }
            SetFrame(frameNo);
        }
    }
}
