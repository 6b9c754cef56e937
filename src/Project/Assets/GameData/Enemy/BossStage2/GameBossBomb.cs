/*
 * Makes a bomb bit pulse and then explode. Each Update flashes its tint until its local y is 150
 * or below. GameBossBit.SetBomb then calls OnPlayExpload, which enlarges the sprite and collider
 * and plays Expload. The object is destroyed once that clip stops playing.
 */
using UnityEngine;

public class GameBossBomb : MonoBehaviour {
	private bool isExpload;
	private float fallTime;
	private Color bombCol = Color.white;

	void Update ()
	{
		this.CheckExpload();
	
		if( !this.isExpload ) return;
		if( GetComponent<tk2dSpriteAnimator>().IsPlaying("Expload") ) return;

		Destroy( this.gameObject );
	}

	private void CheckExpload()
	{
		if( this.isExpload ) return;
		
		float x = 1f;
		
		// fallTime advances 4 per second and wraps at 2, so green and blue dip to 0 and back every
		// half second.
		this.fallTime += Time.deltaTime*4;
		if( this.fallTime > 2f ) this.fallTime -= 2f;
		x = this.fallTime;
		if( x > 1f ) x = 2f - x;
		this.bombCol.g = 1f - x;
		this.bombCol.b = 1f - x;
		
		GetComponent<tk2dSprite>().color = this.bombCol;
		
		if( transform.localPosition.y > 150f ) return;
		
		GetComponent<GameBossBit>().SetBomb();
	}

	public void OnPlayExpload()
	{
		this.bombCol = Color.white;
		GetComponent<tk2dSprite>().color = this.bombCol;
		this.transform.localScale = new Vector3( 1.5f, 1.5f, 0f );
		Vector3 v;
		v = GetComponent<BoxCollider>().size;
		v.x = 200f;
		v.y = 150f;
		GetComponent<BoxCollider>().size = v;
		GetComponent<tk2dSpriteAnimator>().Play("Expload");
		isExpload = true;
	}

}
