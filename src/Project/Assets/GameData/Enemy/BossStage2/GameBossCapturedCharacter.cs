/*
 * Shows the captured player character inside the catcher. SetViewCharacter swaps in that
 * character's animation library, and the renderer is enabled on the next Update. SetDissable hides
 * it again.
 */
using UnityEngine;

public class GameBossCapturedCharacter : MonoBehaviour
{
	private bool isViewFlag;

	void Start()
	{
		this.gameObject.renderer.enabled = false;
	}

	void Update()
	{
		this.VisibleControler();
	}

	private void VisibleControler()
	{
		if( !this.isViewFlag ) return;
		this.gameObject.renderer.enabled = true;
		this.isViewFlag = false;
	}


	public void SetDissable()
	{
		this.gameObject.renderer.enabled = false;
	}

	public void SetViewCharacter( int no )
	{
		tk2dSpriteAnimator anim = GetComponent<tk2dSpriteAnimator>();
		// Three-digit zero-padded number; for example, 7 loads PlayerChara007.
		string name = "GameMain/PlayerChara/PlayerChara"+no.ToString("000");
		GameObject resSrc = Resources.Load( name ) as GameObject;
		anim.Library = resSrc.GetComponent<tk2dSpriteAnimator>().Library;
		anim.Stop();
		anim.Play( "Wait" );
		this.isViewFlag = true;
	}

}
