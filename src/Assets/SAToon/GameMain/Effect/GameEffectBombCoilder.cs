using UnityEngine;

public class GameEffectBombCoilder : MonoBehaviour {
	
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
    /// <summary>
    /// Any enemy entering this trigger takes a fixed 100 damage; colliders without GameEnemyBase
    /// are ignored.
    /// </summary>
    protected void OnTriggerEnter(Collider other) 
	{
        GameEnemyBase enemy =  other.gameObject.GetComponent<GameEnemyBase>();
		
		if( enemy == null ) {
			return;
		}
		
		enemy.Damage( 100 );
		
    }
}
