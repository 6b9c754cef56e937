/*
 * Shows one character on the team-order overlay together with its shot and skill icons. Init runs
 * once: it clones the given icon templates under this object, loads their textures from Resources
 * based on the linked character's data, and places them beside the character. Disp shows or hides
 * the renderer and moves the character to its table slot by charaNo, then restarts the "Wait"
 * animation. GamePlayerLeaderChange calls Init, Disp and SetColor on each child and then calls
 * SetColor every fading frame.
 */
using UnityEngine;

public class GamePlayerLeaderChangeChara : MonoBehaviour {
	public GamePlayerCharaBase	linkPlayer;		//リンクキャラクタ
	
	// 初期化済み
	protected bool				isInit;    
	// ショットアイコン
	protected GameObject		shotIcon;
	// スキルアイコン
	protected GameObject		skillIcon;
	// 常設のポジション
	protected Vector3			basePosition;
	// 表示位置
	protected readonly Vector3[]	DISP_POS = new Vector3[]
	{
        new Vector3( 65f,710f,0f ),
		new Vector3( 265f,710f,0f ),
		new Vector3( 465f,710f,0f ),
		new Vector3( 65f,530f,0f ),
		new Vector3( 265f,530f,0f ),
		new Vector3( 465f,530f,0f ),
		new Vector3( 65f,350f,0f ),
		new Vector3( 265f,350f,0f ),
		new Vector3( 465f,350f,0f ),
		new Vector3( 0f,0f,0f ),
	};
	// 始めのスタート
	void Start()
	{
	
	}
	
	// Update
	void Update()
	{
		
	}
	
	// 初期化
	public void Init( GameObject shotIcon , GameObject skillIcon )
	{
		// Init runs only once, so the cloned icons are created a single time even though Open
		// calls it on every opening.
		if( isInit )	return;		// 二回目はスルー
		
		int	shotNo;
		
		// The templates are cloned so that each character owns its own icons, which are then
		// parented to follow it.
		this.shotIcon = Instantiate( shotIcon.gameObject ) as GameObject;
		this.shotIcon.gameObject.SetActive( true );
		this.shotIcon.transform.position = transform.position;
		this.shotIcon.transform.parent = transform;
		shotNo = 3;			// 固定で3を入れる
		
		//左マウス
		if( linkPlayer.masterDetail.ID == 24 )
		{	//特殊ポン
			// This character ID has no shot icon, so the clone is hidden.
			this.shotIcon.SetActive( false );
		}
		else
		{
			// The texture path combines the character ID, padded to two digits, with shotNo: ID 5
			// loads "Collection/shot_icom/shot_i_05_3".
			this.shotIcon.GetComponent<tk2dSpriteFromTexture>().texture = Resources.Load(string.Format("{0}/shot_i_{1:00}_{2}", "Collection/shot_icom" , linkPlayer.masterDetail.ID , shotNo )) as Texture2D;
			this.shotIcon.GetComponent<tk2dSpriteFromTexture>().ForceBuild();
			this.shotIcon.SetActive( true );
		}

		this.skillIcon = Instantiate( skillIcon.gameObject ) as GameObject;	
		
		//スキル
		// 技がない時はとばす
		if( linkPlayer.masterDetail.skill.ID <= 0 ) {
			this.skillIcon.gameObject.SetActive( false );
		}
		else {
			int	id;
			id = linkPlayer.masterDetail.skill.ID;
			if( id <= 14 ) {
				id++;		// 0スタートに変更してるから1足す
				id /= 2;
			}
			
			this.skillIcon.gameObject.SetActive( true );
			// The skill icon texture is chosen by the skill's file name.
			this.skillIcon.GetComponent<tk2dSpriteFromTexture>().texture = Resources.Load(string.Format("{0}/{1}", "Collection/skill_icom",linkPlayer.masterDetail.skill.filename)) as Texture2D ;
			this.skillIcon.GetComponent<tk2dSpriteFromTexture>().ForceBuild();
		}
		
		this.skillIcon.transform.position = transform.position;
		this.skillIcon.transform.parent = transform;
		
		//左クリックの座標設定
		Vector3	setPos = transform.position;
		// The shot icon ends up at +100 x, +10 y and -1 z from the character, and the skill icon
		// sits 70 units below it, at +100 x, -60 y.
		setPos.x += 100f;
		setPos.y += 65f;
		setPos.z += -1f;

		//キャラのポジションより下に持っていく
		setPos.y -= 55f;
		this.shotIcon.transform.position = setPos;
		
		//右クリック(スキル)
		setPos.y -= 70f;
		this.skillIcon.transform.position = setPos;
		
		//キャラ格納Zクオータのために座標取得
		Vector3	b = transform.position;
		b.z-=1.0f;
		// Only the z of basePosition is used later, so the character keeps this depth wherever
		// Disp moves it.
		basePosition = b;
			
		isInit = true;
	}
	
	// 表示
	public void Disp( bool disp )
	{
		// Characters marked as removed are left untouched.
		if( linkPlayer.isRemove )	return;

		// 表示
		GetComponent<Renderer>().enabled = disp;

		if( !disp )	return;

		// 座標を反映
		Vector3	dispPos = GetDispPos( linkPlayer.charaNo );
		dispPos.z = basePosition.z; //座標はZクオータ格納用の常設座標で固定
		transform.position = dispPos;
		
		// アニメーションをWAITの先頭に再生
		tk2dSpriteAnimator spriteAnimator = GetComponent<tk2dSpriteAnimator>();
		spriteAnimator.Paused = false;
		spriteAnimator.StopAndResetFrame();
		spriteAnimator.Play( "Wait" );
	}

	// 色を反映
	public void SetColor( Color col )
	{
		//キャラ
		GetComponent<Renderer>().GetComponent<tk2dSprite>().color = col;
		
		//ショットアイコン
		Color	color;
		color = shotIcon.GetComponent<tk2dSprite>().color;
		color.a = col.a;
		shotIcon.GetComponent<tk2dSprite>().color = col;
		
		//スキルアイコン
		skillIcon.GetComponent<tk2dSprite>().color = col;
	}
	//キャラクタ位置取得
	public Vector3	GetDispPos( int no )
	{
		// no must be between 0 and 9, the range of DISP_POS.
		return DISP_POS[no];
	}
}
