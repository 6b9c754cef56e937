/*
 * Per-node path settings read by the path builder: a wait count, an action flag, a speed rate
 * defaulting to 1 and a jump target defaulting to -1, exposed read-only. On Awake it strips the
 * sprite and mesh components so a node marker is not drawn at runtime.
 */
using UnityEngine;

namespace MakeSpline
{
public class NodeParameter : MonoBehaviour {
	[SerializeField]
	private int		mWaitCount;
	[SerializeField]
	private bool	mActionFlag;
	[SerializeField]
	private float	mSpeedRate = 1f;
	[SerializeField]
	private int		mJumpNodeNo = -1;
	
	void Awake() {
		Destroy( GetComponent<tk2dSprite>() );
		Destroy( GetComponent<MeshRenderer>() );
		Destroy( GetComponent<MeshFilter>() );
	}
	
//------------------------------

	public float SpeedRate {
		get {
			return mSpeedRate;
		}
	}

//------------------------------

	public int WaitCount {
		get {
			return mWaitCount;
		}
	}

//------------------------------

	public int JumpNodeNo {
		get {
			return mJumpNodeNo;
		}
	}

//------------------------------

	public bool ActionFlag {
		get {
			return mActionFlag;
		}
	}
}

}
