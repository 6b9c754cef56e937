/*
 * Keeps the external URLs in one place and opens a URL only when web access is enabled in the
 * global settings.
 */
using UnityEngine;

public class OpenUrl {

	//外部URL管理クラス
	//ここだけを編集すれば良いようにしておくこと

    //URL
    public static readonly string UrlInformationPage = "http://www.studio.example";//お知らせページ

    public static readonly string UrlSettlementPage = "http://notice.game.example/crisis/html/settlement.html"; //決済について
    public static readonly string UrlTermOfUse = "http://notice.game.example/crisis/html/policy.html"; //利用規約
    public static readonly string UrlCommercialTransaction = "http://notice.game.example/crisis/html/aosct.html"; //特定商取引法
    /// <summary>
    /// This entry and the next end in an open query string, so a caller appends the message text
    /// after them.
    /// </summary>
    public static readonly string TwitterURL = "http://twitter.com/intent/tweet?text=";
    public static readonly string LineURL = "http://line.naver.jp/R/msg/text/?";

	//開発社HP
	public static readonly string MitchiriHP = "http://www.studio.example/contents-sp/";

    public static void Open( string url)
    {
        // When EnableWeb is false the call does nothing.
        if (SingletonMonoBehaviour<Global>.Instance.Settings.EnableWeb)
        {
            Application.OpenURL(url);
        }
    }
}
