//----------------------------------------------------------------------------
// 通信結果のハンドラをまとめて持つ
// T は通信を担当したオブジェクト（NetworkLoginManager など）
//----------------------------------------------------------------------------
public class NetworkHandleHolder<T>
{
    public delegate void Handler(T sender);
    public delegate void RetryHandler();

    public Handler Complete;                    // 完了時
    public Handler Error;                       // エラー時
    public Handler Maintenance;                 // メンテナンス時
    public Handler VersionDifferent;            // バージョン異常時
    public Handler InquiryFacebookIdOverWrite;  // Facebook IDの上書き確認
    public Handler Relogin;                     // 再ログイン時
    public Handler ReloginError;                // 再ログイン失敗時
    public RetryHandler ReloginRetry;           // 再ログイン後の再送

    public NetworkHandleHolder(Handler complete = null, Handler error = null, Handler maintenance = null, Handler versiondifference = null)
    {
        this.Complete = complete;
        this.Error = error;
        this.Maintenance = maintenance;
        this.VersionDifferent = versiondifference;
    }

    // 画面側の呼び方 (handler: 完了, handlerNG: エラー, ...)。強制アップデートはサーバーからバージョン違いとして返る
    public NetworkHandleHolder(Handler handler, Handler handlerNG, Handler handlerMaintenance, Handler handlerVersionDifference, Handler handlerForceUpdate = null)
        : this(handler, handlerNG, handlerMaintenance, handlerVersionDifference ?? handlerForceUpdate)
    {
    }
}
