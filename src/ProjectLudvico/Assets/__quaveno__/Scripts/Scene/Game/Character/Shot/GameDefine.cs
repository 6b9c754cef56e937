/// <summary>
/// ゲーム定義
/// </summary>
public static class GameDefine
{
    /// <summary>
    /// フィールドの幅
    /// </summary>
    public const float GAME_FILED_SCREEN_WIDTH = 640.0f;

    /// <summary>
    /// フィールドの高さ
    /// </summary>
    public const float GAME_FILED_SCREEN_HEIGHT = 960.0f;
}
