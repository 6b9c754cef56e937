using UnityEngine;

/// <summary>
/// キャラのレベルアップで新しいキャラが解放されたときのメッセージダイアログ
/// </summary>
public class MenuCharaUnlockLevelMessageDialog : MonoBehaviour
{
}
