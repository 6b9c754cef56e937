/*
 * Level-up result dialog for a character. Open plays three tweens forward, fills the profile and
 * reads the character's master data. A character with a skill ID above 0 gets the taller skill
 * layout with the skill's name and its value at the current level; any other character gets the
 * shorter layout without the skill panel. When returnLevelUp is 0, none of the layout is touched.
 * Close plays the tweens in reverse. When the reverse alpha tween finishes, the tweens are
 * disabled, the object deactivates and OnClose runs.
 */
using UnityEngine;
using static ZDatabase;

public class MenuCharaLevelupDecidedDialog : MonoBehaviour {
	public MenuCharaProfile		menuCharaProfile;

	public	TweenAlpha		backgroundTween;// バック背景部分（黒系のスプライト）
	public	TweenAlpha		alphaTween;		// アルファトゥイーン（半透明黒）
	public	TweenScale		scaleTween;		// スケールトゥイーン（ウインドウ）

	public	EventDelegate	OnClose;
	public MenuCharaUnlockLevelMessageDialog charaUnlockLevelMessageDialog;
	public AudioClip		SeDecided;
	public AudioClip		SeOpen;
	public AudioClip		SeClose;

	public GameObject		LevelupTitle;
	public GameObject		LevelupMessage;
	public GameObject		OKButton;

	public UISprite	Frame;

	//skill
	public GameObject SkillInfo;
	public UILabel skillName;
	public UILabel skillPrevNum;
	public UILabel skillAfterNum;


	protected	int		charaID;	//猫キャラID

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
	}

	
	/// <summary>
	/// レベルアップ確定ウインドウを開く
	/// </summary>
	/// <param name="charaID">開く猫キャラID</param>
	public void Open(int charaID, int returnLevelUp) {
		bool isSkill = false;
		//自身のオブジェクトを有効化
		gameObject.SetActive(true);
		this.charaID = charaID;
		
		//トゥイーンコンポーネントを有効化
		alphaTween.enabled = true;

		//フォワードアニメーションを再生する
		alphaTween.PlayForward();
		
		//スケールトゥイーンコンポーネントを有効化
		scaleTween.enabled = true;
		//フォワードアニメーションを再生する
		scaleTween.PlayForward();

		//スケールトゥイーンコンポーネントを有効化
		backgroundTween.enabled = true;
		//フォワードアニメーションを再生する
		backgroundTween.PlayForward();

		menuCharaProfile.Set(this.charaID);

		//キャラクター図鑑用データを取得
		MasterCharacter.Detail data = SingletonMonoBehaviour<MasterData>.Instance.Characters.details[this.charaID];

		// A skill ID above 0 means the character has a skill.
		if(data.skill.ID > 0){
			isSkill = true;
		}


		CharacterData.Detail UserData = SingletonMonoBehaviour<Global>.Instance.User.Characters.FindID(this.charaID);
		// With returnLevelUp 0, the frame size, positions and SkillInfo visibility stay as a
		// previous Open left them.
		if(returnLevelUp == 0){
			//レベルアップではない
		}else if(isSkill){
			// The skill layout is 580 high instead of 430. The message goes to −460 and the button
			// to −520, instead of −300 and −370, to make room for the panel.
			Frame.SetDimensions(570,580);
			LevelupTitle.transform.localPosition = new Vector3(0.0f, -50.0f, 0.0f);
			
			menuCharaProfile.transform.localPosition = new Vector3(0.0f, -40.0f, 0.0f);
			
			
			
			SkillInfo.gameObject.SetActive(true);
			
			LevelupMessage.transform.localPosition = new Vector3(0.0f, -460.0f, 0.0f);
			
			OKButton.transform.localPosition = new Vector3(0.0f, -520.0f, 0.0f);
			
			
			
			//SKill
			SkillInfo.gameObject.SetActive(true);
			skillName.text = data.skill.name;
			// Only the after value is written, using the user's current level.
			if(UserData.Level > 0){
				float afterSkillParam = data.skill.param;
				if(data.skill.unit == "R"){
					// "R" skills format the current level through GetSuiyoseParamString and pass
					// whether the skill ID is 2.
					skillAfterNum.text = MenuCharaSelectManager.GetSuiyoseParamString(UserData.Level , (data.skill.ID == 2));
				}else{
					skillAfterNum.text = string.Empty;
					if(data.skill.unit == "秒"){
						skillAfterNum.text = "+";
					}
					
					// INT skills truncate param × unitPer to a whole number; other skills print
					// the float product.
					if(data.skill.paramType == MasterCharacterSkill.PARAM_TYPE.INT){
						skillAfterNum.text += string.Format("{0}{1}",(int)(afterSkillParam * data.skill.unitPer), data.skill.unit);
					}else{
						skillAfterNum.text += string.Format("{0}{1}",afterSkillParam * data.skill.unitPer, data.skill.unit);
					}
				}
			}
		}else{
			Frame.SetDimensions(570,430);
			
			LevelupTitle.transform.localPosition = new Vector3(0.0f, -50.0f, 0.0f);
			
			menuCharaProfile.transform.localPosition = new Vector3(0.0f, -40.0f, 0.0f);
			
			SkillInfo.gameObject.SetActive(false);
			
			LevelupMessage.transform.localPosition = new Vector3(0.0f, -300.0f, 0.0f);
			
			OKButton.transform.localPosition = new Vector3(0.0f, -370.0f, 0.0f);
		}

		//SEを鳴らす
		TinyAudio.PlaySE(SeOpen);
	}
	
	/// <summary>
	/// レベルアップ確定ウインドウを閉じる
	/// </summary>
	public void Close() {
		TinyAudio.PlaySE(SeClose);
		//リバースアニメーションを再生する
		alphaTween.PlayReverse();
		scaleTween.PlayReverse();
		backgroundTween.PlayReverse();
	}
	
	/// <summary>
	/// はいボタンが押された時の処理
	/// </summary>
	public void OnButtonClickOK()
	{
		Close();

		TinyAudio.PlaySE(SeClose);
	}
	

	/// <summary>
	/// アニメーションが終了した時の処理
	/// </summary>
	public void OnTweenFinish() {
		// Only the end of the reverse animation closes the dialog; the end of the opening
		// animation does nothing.
		if(alphaTween.direction == AnimationOrTween.Direction.Reverse) {
			
			//トゥイーンコンポーネントを無効化
			backgroundTween.enabled = false;
			scaleTween.enabled = false;
			alphaTween.enabled = false;
		
			//親を無効化
			gameObject.SetActive(false);

			//閉じる時の処理を実行
			OnClose.Execute();
		}
		else {
		}
	}


}
