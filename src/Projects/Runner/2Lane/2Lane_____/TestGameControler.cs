/*
 * Test harness that plays enemy movement routes by number. OnGUI draws back, play and forward
 * buttons, and back and forward step mRouteNo through 1..MAX_ROUTE with wraparound. Play calls all
 * three LoadPlay methods, and their range checks let exactly one act: routes 22 to 25 spawn two
 * enemies on paired routes, 43 to 62 spawn four, and all others spawn one. Each loader reuses a
 * route object already under this transform when its name is found, and otherwise loads,
 * instantiates and names the prefab so later plays find it. Each enemy is made from the prefab
 * loaded in Start and gets its route via MoveCharacter.Init.
 */
using UnityEngine;

using TestEnemy;

public class TestGameControler : MonoBehaviour {

	/// <summary>
	/// Highest route number; routes 43 up to this value use four paths.
	/// </summary>
	const int MAX_ROUTE = 62;

	/// <summary>
	/// Route for single plays; the numbered fields below hold the paired and four-path routes.
	/// </summary>
	GameObject routeMoveEnemy;
	GameObject routeMoveEnemy1;
	GameObject routeMoveEnemy2;
	GameObject routeMoveEnemy3;
	GameObject routeMoveEnemy4;
	GameObject loadObj;
	/// <summary>
	/// Current route, 1-based and kept in 1..MAX_ROUTE by the OnGUI buttons.
	/// </summary>
	int mRouteNo = 1;
	/// <summary>
	/// Read once in Start, so the button layout does not follow later screen size changes.
	/// </summary>
	int mScreenHeight;
	int mScreenWidth;

	void Start () {
		mScreenHeight = Screen.height;
		mScreenWidth = Screen.width;
		// A new enemy is instantiated from this prefab on every play; earlier enemies are not
		// removed here.
		loadObj = Resources.Load ("Object/TestEnemy/EnemyCharacter") as GameObject;
	}

	void Update () {
		if (Input.GetMouseButtonDown (0)) {
		}
		if (Input.GetMouseButtonDown (1)) {
		}
	}

	void LoadRouteObject () {
		// Example: route 7 gives the name "EnemyMoveRoute_07" and the path
		// "Object/RouteEnemy/EnemyMoveRoute_07".
		string no = "EnemyMoveRoute_" + mRouteNo.ToString ("00");
		string path = "Object/RouteEnemy/" + no;
		// Naming the new object after the route lets this Find succeed on later plays, so each
		// route prefab is loaded once.
		Transform getObj = transform.Find (no);
		if(getObj == null) {
			GameObject obj = Resources.Load (path) as GameObject;
			routeMoveEnemy = Instantiate (obj) as GameObject;
			routeMoveEnemy.transform.parent = transform;
			routeMoveEnemy.name = no;
		}
		else{
			routeMoveEnemy = getObj.gameObject;
		}
	}
	void LoadRouteObject_Twin () {
		// Example: route 23 gives "EnemyMoveRoute_23_1" and "EnemyMoveRoute_23_2".
		string no = "EnemyMoveRoute_" + mRouteNo.ToString ("00") + "_1";
		string no2 = "EnemyMoveRoute_" + mRouteNo.ToString ("00") + "_2";
		Transform getObj = transform.Find (no);
		Transform getObj2 = transform.Find (no2);
		// Only the _1 object is checked, because the loader creates _1 and _2 together.
		if(getObj == null) {
			string path = "Object/RouteEnemy/" + no;
			GameObject obj = Resources.Load (path) as GameObject;
			routeMoveEnemy1 = Instantiate (obj) as GameObject;
			routeMoveEnemy1.transform.parent = transform;
			routeMoveEnemy1.name = no;
			
			string path2 = "Object/RouteEnemy/" + no2;
			GameObject obj2 = Resources.Load (path2) as GameObject;
			routeMoveEnemy2 = Instantiate (obj2) as GameObject;
			routeMoveEnemy2.transform.parent = transform;
			routeMoveEnemy2.name = no2;
		}
		else{
			routeMoveEnemy1 = getObj.gameObject;
			routeMoveEnemy2 = getObj2.gameObject;
		}
	}
	
	void LoadRouteObject_Forth () {
		string no = "EnemyMoveRoute_" + mRouteNo.ToString ("00") + "_1";
		string no2 = "EnemyMoveRoute_" + mRouteNo.ToString ("00") + "_2";
		string no3 = "EnemyMoveRoute_" + mRouteNo.ToString ("00") + "_3";
		string no4 = "EnemyMoveRoute_" + mRouteNo.ToString ("00") + "_4";
		Transform getObj = transform.Find (no);
		Transform getObj2 = transform.Find (no2);
		Transform getObj3 = transform.Find (no3);
		Transform getObj4 = transform.Find (no4);
		// As in the paired loader, the _1 object stands for all four, since all four are created
		// together.
		if(getObj == null) {
			string path = "Object/RouteEnemy/" + no;
			GameObject obj = Resources.Load (path) as GameObject;
			routeMoveEnemy1 = Instantiate (obj) as GameObject;
			routeMoveEnemy1.transform.parent = transform;
			routeMoveEnemy1.name = no;
			
			string path2 = "Object/RouteEnemy/" + no2;
			GameObject obj2 = Resources.Load (path2) as GameObject;
			routeMoveEnemy2 = Instantiate (obj2) as GameObject;
			routeMoveEnemy2.transform.parent = transform;
			routeMoveEnemy2.name = no2;
			
			string path3 = "Object/RouteEnemy/" + no3;
			GameObject obj3 = Resources.Load (path3) as GameObject;
			routeMoveEnemy3 = Instantiate (obj3) as GameObject;
			routeMoveEnemy3.transform.parent = transform;
			routeMoveEnemy3.name = no3;
			
			string path4 = "Object/RouteEnemy/" + no4;
			GameObject obj4 = Resources.Load (path4) as GameObject;
			routeMoveEnemy4 = Instantiate (obj4) as GameObject;
			routeMoveEnemy4.transform.parent = transform;
			routeMoveEnemy4.name = no4;
		}
		else{
			routeMoveEnemy1 = getObj.gameObject;
			routeMoveEnemy2 = getObj2.gameObject;
			routeMoveEnemy3 = getObj3.gameObject;
			routeMoveEnemy4 = getObj4.gameObject;
		}
	}

	void OnGUI () {
		// Example at 800 px width: back spans x 180 to 280, play 300 to 500, forward 520 to 620,
		// all 140 px above the bottom.
		if(GUI.Button (new Rect(mScreenWidth/2 - 220,mScreenHeight - 140,100,100),"戻る")) {
			mRouteNo = mRouteNo - 1;
			// Wraps backward: from route 1 the next value is 0, which becomes 62.
			if(mRouteNo <= 0) {
				mRouteNo = MAX_ROUTE;
			}
		}

		if(GUI.Button (new Rect(mScreenWidth/2 - 100,mScreenHeight - 140,200,100),"ルートNo" + mRouteNo.ToString () +  "再生")) {
			// All three are called; each returns early unless the route is in its own range.
			LoadPlay_Single ();
			LoadPlay_Twin ();
			LoadPlay_Forth ();
		}

		if(GUI.Button (new Rect(mScreenWidth/2 + 120,mScreenHeight - 140,100,100),"進む")) {
			mRouteNo = mRouteNo + 1;
			// Wraps forward: from 62 the value 63 becomes 1.
			if(mRouteNo > MAX_ROUTE) {
				mRouteNo = 1;
			}
		}
	}

	/// <summary>
	/// Covers every route outside 22 to 25 and 43 to 62, using the single route object.
	/// </summary>
	void LoadPlay_Single () {
		//フーラー中はスキップ
		if(mRouteNo >= 22 && mRouteNo <= 25) {
			return;	
		}
		//４ペア中はスキップ
		if(mRouteNo >= 43 && mRouteNo <= 62) {
			return;	
		}
		LoadRouteObject ();
		GameObject loadObject = Instantiate (loadObj) as GameObject;
		loadObject.transform.parent = transform;
		// The route object is passed by ref to the enemy's Init.
		loadObject.GetComponent<TestEnemy.MoveCharacter>().Init (ref routeMoveEnemy);	
	}
	void LoadPlay_Twin () {
		//フーラー以外はスキップ
		if(mRouteNo < 22 || mRouteNo > 25) {
			return;	
		}
		LoadRouteObject_Twin ();
		GameObject loadObject = Instantiate (loadObj) as GameObject;
		loadObject.transform.parent = transform;
		loadObject.GetComponent<TestEnemy.MoveCharacter>().Init (ref routeMoveEnemy1);	

		GameObject loadObject2 = Instantiate (loadObj) as GameObject;
		loadObject2.GetComponent<TestEnemy.MoveCharacter>().Init (ref routeMoveEnemy2);	
		loadObject2.transform.parent = transform;
	}

	void LoadPlay_Forth () {
		//４ペア以外はスキップ
		if(mRouteNo < 43 || mRouteNo > 62) {
			return;	
		}
		LoadRouteObject_Forth ();
		GameObject loadObject = Instantiate (loadObj) as GameObject;
		loadObject.transform.parent = transform;
		loadObject.GetComponent<TestEnemy.MoveCharacter>().Init (ref routeMoveEnemy1);	

		GameObject loadObject2 = Instantiate (loadObj) as GameObject;
		loadObject2.GetComponent<TestEnemy.MoveCharacter>().Init (ref routeMoveEnemy2);	
		loadObject2.transform.parent = transform;

		GameObject loadObject3 = Instantiate (loadObj) as GameObject;
		loadObject3.transform.parent = transform;
		loadObject3.GetComponent<TestEnemy.MoveCharacter>().Init (ref routeMoveEnemy3);	

		GameObject loadObject4 = Instantiate (loadObj) as GameObject;
		loadObject4.GetComponent<TestEnemy.MoveCharacter>().Init (ref routeMoveEnemy4);	
		loadObject4.transform.parent = transform;
	}
}
