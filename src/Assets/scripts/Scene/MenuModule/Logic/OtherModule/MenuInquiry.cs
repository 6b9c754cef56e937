/*
 * Builds a support inquiry email and opens it through a mailto link. The constants supply the
 * subject, the body's headings, prompts and footer notes, and the recipient. OpenInquieyMessage
 * appends the device model, the user's inquiry code, the app version and the OS version to the
 * body. It then percent-encodes the subject and body and hands the URL to the OS.
 */
using UnityEngine;

/************************************
	お問い合わせ
************************************/
public class MenuInquiry
{
    /// <summary>
    /// ドメイン
    /// </summary>
	public const string 	domain 								= "@support.example";

    /// <summary>
    /// 件名
    /// </summary>
	public const string 	mailTitle								= "【お問い合わせ】";

    /// <summary>
    /// お問い合わせ内容
    /// </summary>
	public const string 	mailBody								= "【お問い合わせ内容】\n";
	public const string 	mailBodyAttention						= "本アプリに関するご不明点及びご意見、発生した現象などをご入力ください。\n";


    /// <summary>
    /// 発生した日時と頻度
    /// </summary>
	public const string 	mailDate                                = "【発生日時、頻度】\n";
	public const string 	mailDateTime						    = "発生した現象の日時をご入力ください。\n";
	public const string 	mailDateFrequency						= "発生した現象の頻度をご入力ください。\n";
    public const string 	mailDateAttention						= "※以下の文章は削除しないでください。\n";


    /// <summary>
    /// スマホ情報、ユーザー情報
    /// </summary>
	public const string 	mailDevice 								= "デバイス情報：";
	public const string 	mailUserId								= "ユーザーID：";
	public const string 	mailApplicationVersion					= "アプリバージョン：";
	public const string 	mailOSVersion							= "OSバージョン：";

	
	/// <summary>
    /// メール文章下記内容
    /// </summary>
	public const string 	mailFooter1 							= "１．ユーザーサポートの対応時間は平日１０：００～１７：００（土曜、日曜、祝日、年末年始はお休みいたします）。受付時間は24時間です。\n";
	/// <summary>
	/// The two literals are joined into one constant at compile time.
	/// </summary>
	public const string 	mailFooter2								= "２．返信は混雑状況や内容によってはお時間を要する"+
																	  "場合がございますので、予めご了承ください。\n";
	public const string     mailFooter3 							= "３．ドメイン指定などをおこなっている場合、サポートからのメール（@support.example）を受信できるようにしてください。\n";
	public const string     mailFooter4 							= "４．画像を添付していただく際は一度のやり取りで１枚まで。画像フォーマットはJPG、PNG、GIFのみです。";


	/// <summary>
    /// メール送り先アドレス
    /// </summary>
	public const string 	mailAdress 								= "support-crisis@support.example";

	public const string 	titleName 								= "みっちりねこくらいしす！";

    /// <summary>
    /// お問い合わせメールを開く
    /// </summary>
	public static void OpenInquieyMessage ()
	{
		string deviceModel	= SystemInfo.deviceModel;
		// Two raw device identifiers are replaced with readable model names, and any other model
		// string is sent as reported.
		if( deviceModel == "iPhone7,2" )
		{
			deviceModel = "iPhone6";
		}
		if( deviceModel == "iPhone7,1" )
		{
			deviceModel = "iPhone6 plus";
		}

		string mailAdress 	= MenuInquiry.mailAdress;
		// EscapeDataString encodes spaces, newlines and non-ASCII text, so the Japanese text and
		// line breaks survive in the query. The address itself is not encoded.
		string subject 		= System.Uri.EscapeDataString( MenuInquiry.mailTitle + MenuInquiry.titleName );
		string body 		= 
				System.Uri.EscapeDataString( 
					MenuInquiry.mailBody +
					MenuInquiry.mailBodyAttention + "\n\n" +
					MenuInquiry.mailDate + MenuInquiry.mailDateTime + MenuInquiry.mailDateFrequency +  "\n\n" +
					MenuInquiry.mailDateAttention + MenuInquiry.mailDevice + deviceModel + "\n" +
				  	MenuInquiry.mailUserId + Global.Instance.User.inquiryCode +"\n"+
                  	MenuInquiry.mailApplicationVersion + PackageUtility.version + "\n" +
                  	MenuInquiry.mailOSVersion + SystemInfo.operatingSystem+ "\n" +
					"\n\n" + 
					MenuInquiry.mailFooter1 +
					MenuInquiry.mailFooter2 + 
				  	MenuInquiry.mailFooter3 + MenuInquiry.mailFooter4 
				  );

		Application.OpenURL( "mailto:" + mailAdress  + "?subject=" + subject + "&body=" + body );
	}

}
