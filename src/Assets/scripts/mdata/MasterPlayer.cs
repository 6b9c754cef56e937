using UnityEngine;

public class MasterPlayer : ScriptableObject {


    //キャラの数ごとに各々フォーメーションpos

    // この構造体と全く同一のデータを作成ツールでも作成しています。
    // この構造体を変更した場合はSEMasterData.xlsxも変更してください。
	[System.Serializable]
	public class FormationPos
	{
        public int ID;
        public int charaCount;
        public float x;
        public float y;

	};

    public FormationPos[] formationPos;

}
