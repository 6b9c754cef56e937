/*
 * Shows a confirmation for spending gems or coins to restore stamina, unlock a character or level
 * up an item, and runs the stamina purchase on the server. Callers must call InitializeDialog
 * first, because Open builds its texts from the stored type, source, price and recovery, and from
 * the user's current balance. OnClickButtonYes can report a full stamina bar, or close and open
 * the shop dialog with a return type when the balance is below the price. Otherwise it sends the
 * energy recovery request, whose callbacks unlock the screen and show the result or an error.
 * isPlaying_ ignores repeat taps until Close clears it.
 */
using UnityEngine;

/// <summary>
/// メニューのスタミナ回復ダイアログ
/// </summary>
public class MenuRecoveryStaminaDialogManager : MenuBaseDialog
{
	
	/// <summary>
	/// Which screen opened the dialog; it chooses the wording in Open and the shop return type and
	/// KPIFrom label in OnClickButtonYes.
	/// </summary>
	public enum From {
		
		none = 0,
		stamina,
		gamestart,
		catunlock,
		itemlevelup,
		
	};

	/// <summary>
	/// The currency that is charged; cancel is only set by OnClickButtonNo.
	/// </summary>
	public enum Type {
		
		none = 0,
		shopforgem,
		shopforcoin,
		cancel,


	};

	[SerializeField]
	UILabel m_textLabel;
	[SerializeField]
	MenuBaseDialog m_returnDialog;
	[SerializeField]
	MenuManager m_manager;
	[SerializeField]
	MenuBaseDialog m_resultDialog;
	[SerializeField]
	MenuShopDialogManager m_shopDialog;
	[SerializeField]
	UISprite icon_;
	[SerializeField]
	UILabel textTop_;
	[SerializeField]
	UILabel textBottom_;


	/// <summary>
	/// どちらから遷移して来られたか？
	/// </summary>
	private From from_;

	/// <summary>
	/// スタミナ回復方法のタイプ
	/// </summary>
	private Type type_;

	/// <summary>
	/// 必要ダイヤモンド数
	/// </summary>
	private int price_;

	/// <summary>
	/// 回復スタミナ
	/// </summary>
	private int recovery_;

	/// <summary>
	/// is playing system?
	/// </summary>
	private bool isPlaying_;
	
	/// <summary>
	/// Set only by a successful server recovery and cleared on each Open; while true,
	/// OpenResultWindow shows the success text even when asked for the error text.
	/// </summary>
	private bool isRecovery_;

	void Start()
	{
		isPlaying_ = false;
	}


	/// <summary>
	 /// 回復ダイアログを表示する。
	 /// PopUpをクリックした場合、ここが呼ばれる。
	 /// これを呼び出す場合はInitializeDialogを呼び出さないとダメ。
	 /// </summary>
	public override void Open()
	{
		base.Open();


		//メッセージボックス
		string text = null;
		string textBottom = null;

		// Cleared here so that a success from an earlier use cannot override the result text this
		// time.
		isRecovery_ = false;

		if (type_ == Type.shopforgem) {

			
			//ジェム数表示
			m_textLabel.text = Global.Instance.User.Gem.ToString();
			icon_.spriteName = "goldtuna";
			icon_.MakePixelPerfect();
			
			// The check is strict: with Gem 3 and price_ 5 the shop wording is shown, while with
			// Gem 5 and price_ 5 the confirm-recovery wording is shown.
			if (Global.Instance.User.Gem < price_) {
				//ジェム不足
				switch (from_) {
					
				case From.stamina:
					text = "行動力を回復するにゃ\n\n金のまぐろを" + price_ + "個使って\n行動力を" + recovery_ + "にできるにゃ！";
					textBottom = "ショップで購入するかにゃ？";
					break;
					
				case From.gamestart:
					text = "行動力が足りないにゃ…\n\n金のまぐろを" + price_ + "個使って\n行動力を" + recovery_ + "にできるにゃ！";
					textBottom = "ショップで購入するかにゃ？";		
					break;
				case From.catunlock:
					text = "金のまぐろが足りないにゃ…\n\n金のまぐろ" + price_ + "個で\nアンロックできるにゃ！";
					textBottom = "ショップで購入するかにゃ？";		
					break;
				case From.itemlevelup:
					text = "金のまぐろが足りないにゃ…\n\n金のまぐろ" + price_ + "個で\nレベルアップできるにゃ！";
					textBottom = "ショップで購入するかにゃ？";		
					break;
				}
				
				textTop_.text = text;
				textBottom_.text = textBottom;

			} 
			else 
			{
				//ジェム足りる

				switch (from_) {
					
				case From.stamina:
					text = "行動力を回復するにゃ\n\n金のまぐろを" + price_ + "個使って\n行動力を" + recovery_ + "にできるにゃ！";
					textBottom = "行動力を" + recovery_ + "にするかにゃ？";		
					break;
					
				case From.gamestart:
					text = "行動力が足りないにゃ…\n\n金のまぐろを" + price_ + "個使って\n行動力を" + recovery_ + "にできるにゃ！";
					textBottom = "行動力を" + recovery_ + "にするかにゃ？";		
					break;
				case From.catunlock:
				case From.itemlevelup:								
					break;
					
				}
				
				textTop_.text = text;
				textBottom_.text = textBottom;
			}

		} else if(type_ == Type.shopforcoin){

			//コイン数表示
			m_textLabel.text = Global.Instance.User.Coin.ToString();
			icon_.spriteName = "home_coin";
			icon_.MakePixelPerfect();
			if(Global.Instance.User.Coin < price_){
				//コイン不足
				switch (from_) {
				case From.catunlock:
					text = "ねこコインが足りないにゃ…\n\nねこコインはショップで\n購入できるにゃ！";
					textBottom = "ショップにいくかにゃ？";		
					break;
				case From.itemlevelup:
					text = "ねこコインが足りないにゃ…\n\nねこコインはショップで\n購入できるにゃ！";
					textBottom = "ショップにいくかにゃ？";	
					break;
				}
				
				textTop_.text = text;
				textBottom_.text = textBottom;
				
			}	

		}

	}
	
	/// <summary>
	/// 回復ダイアログを破棄する（非表示にする）
	/// </summary>	
	public override void Close()
	{
		// Clearing isPlaying_ is what lets OnClickButtonYes act again after a tap that closed the
		// dialog.
		base.Close();
		
		isPlaying_ = false;
	}
	
	/// <summary>/// この2つの情報を伝えないとダメ
	 /// 回復方法のダイアログをサーバーから解放後、呼び出し元を教える
	 /// </summary>
	public void InitializeDialog(Type type, From from, int price = 0, int recovery = 0)
	{
		// price and recovery default to 0; with price 0 the balance checks never count a
		// non-negative balance as short.
		type_ 	  = type;
		from_ 	  = from;
		price_    = price;
		recovery_ = recovery;
	}

	/// <summary>
	 /// サーバーに行動力回復処理をしに行く
	 /// </summary>
	public void OnClickButtonYes()
	{
		// Blocks double taps while a tap is still being handled; Close is what resets the flag.
		if(isPlaying_){
			return;
		}
		
		isPlaying_ = true;
	
		if(type_ == Type.shopforgem){
			//ダイヤでお買物
		
			if(from_ == From.stamina||from_ == From.gamestart){
		
				// Checked before the balance, so a full stamina bar reports "full" rather than
				// sending the player to the shop.
				if(Global.Instance.User.Stamina.IsMax()){

					MessageBoxEnegyIsMax();

					Close();
	
					return;
				}
	
				// Close runs before the shop opens. KPIFrom and returnType_ tell the shop where
				// the player came from, and ReturnStaminaAttention = true makes the shop act on
				// returnType_.
				if(Global.Instance.User.Gem < price_){
					//ジェム不足
	
					Close();

					switch (from_) {
						
					case From.stamina:
						
						//ショップに遷移させる
						m_shopDialog.KPIFrom = "StaminaDialog";	
						m_shopDialog.returnType_ = MenuShopDialogManager.ReturnType.stamina;
						
						break;
						
					case From.gamestart:
						
						//ショップに遷移させる
						m_shopDialog.KPIFrom = "GameStart";	
						m_shopDialog.returnType_ = MenuShopDialogManager.ReturnType.gamestart;
						break;
					}

					m_shopDialog.ReturnStaminaAttention = true;

					m_shopDialog.Open();
	
					return;
				} 
				else {
					//ジェム足りる
	

					m_manager.ConnectingIndicatorPlay();
					// The screen stays locked until the success or failure callback; the
					// maintenance and version callbacks hand off to the menu manager without
					// unlocking here.
					m_manager.ScreenLock();
					//ここから、エネルギー（行動力）回復する
					SingletonMonoBehaviour<NetworkLoginManager>.Instance.PutEnergyRecovery(new NetworkHandleHolder<NetworkLoginManager>(
							//成功
							delegate(NetworkLoginManager manager) {
								
								m_manager.ScreenUnlock();
								m_manager.ConnectingIndicatorStop();
								
								// The status bar is found by its object name and updated by
								// message with the new stamina and gem values; if it is missing,
								// the update is skipped.
								GameObject statusBar = GameObject.Find("StatusBar");
								if (statusBar != null) {
									MenuStatusBar.MessageOptionOnChangeStatus option = new MenuStatusBar.MessageOptionOnChangeStatus();
									option.stamina = Global.Instance.User.Stamina.Value;
									option.tuna = Global.Instance.User.Gem;
									statusBar.SendMessage("OnChangeChangeStatus", (object)option);
								}
								
								// Must be set before OpenResultWindow so that the result dialog
								// shows the recovered text.
								isRecovery_ = true;

								//メッセージボックス表示（行動力を回復しました）
								OpenResultWindow(false);
								
								//回復ダイアログを閉じる
								Close();
								
							},				
							//失敗
							delegate(NetworkLoginManager manager) {
								
								m_manager.ScreenUnlock();
								m_manager.ConnectingIndicatorStop();
								
								Close();
								// The dialog closes before the error message, so the message box
								// handlers can reopen m_returnDialog on their own.
								NetworkConnectionErrorOnPutEnergyRevovery(manager);
							},
							//メンテ
							delegate(NetworkLoginManager manager) {
								m_manager.NetworkConnectionMaintenanceHandler();
							},
							//バージョン差異
							delegate(NetworkLoginManager manager) {
								m_manager.NetworkConnectionVersionDifferenceHandler();
							}
							));		

				}			
					
			}else if(from_ == From.catunlock || from_ == From.itemlevelup){
				//キャラクターアンロック
				
				if(Global.Instance.User.Gem < price_){
					//ジェム不足
					Close();

					switch (from_) {
						
					case From.catunlock:
						
						//ショップに遷移させる
						m_shopDialog.KPIFrom = "CatUnlock";	
						m_shopDialog.returnType_ = MenuShopDialogManager.ReturnType.catunlock;
						break;
						
					case From.itemlevelup:
						
						//ショップに遷移させる
						m_shopDialog.KPIFrom = "ItemLevelUP";	
						m_shopDialog.returnType_ = MenuShopDialogManager.ReturnType.itemlevelup;
						break;
					}

					m_shopDialog.ReturnStaminaAttention = true;

					m_shopDialog.Open();

					return;
				}

			}

		}else if(type_ == Type.shopforcoin){
			//コインでお買物
			
			if(from_ == From.catunlock || from_ == From.itemlevelup){
				//キャラクターアンロック
				if(Global.Instance.User.Coin < price_){
					//コイン不足
					Close();

					switch (from_) {
						
					case From.catunlock:
						
						//ショップに遷移させる
						m_shopDialog.KPIFrom = "CatUnlock";	
						m_shopDialog.returnType_ = MenuShopDialogManager.ReturnType.catunlock;
						break;
						
					case From.itemlevelup:
						
						//ショップに遷移させる
						m_shopDialog.KPIFrom = "ItemLevelUP";	
						m_shopDialog.returnType_ = MenuShopDialogManager.ReturnType.itemlevelup;
						break;
					}

					m_shopDialog.ReturnStaminaAttention = true;

					m_shopDialog.Open();

					return;
				}				
			}
		}

	}
	
	/// <summary>
	 /// ここから下は共通の処理
	 /// エラーハンドラー
	 /// </summary>
	void NetworkConnectionErrorOnPutEnergyRevovery(NetworkLoginManager manager)
	{
		// Status 1803 is shown the same way as a full stamina bar. 3100 shows the not-enough-gem
		// message, and any other status shows a connection error; both message boxes reopen the
		// return dialog when dismissed.
		switch (manager.RequestStatus) {
				
			case 1803:					
				MessageBoxEnegyIsMax();
				break;
				
			case 3100://NotEnoughGem
				m_manager.MessageBox(MasterErrorMessage.MessageId.NotEnoughGem, manager.RequestStatus, new MenuDialogMessageBoxHandler.DelegateResultHandler[]{
					new MenuDialogMessageBoxHandler.DelegateResultHandler(delegate(MenuDialogMessageBoxHandler.DialogResult result) {
						OpenReturnDialog();
					})
				});			
				m_manager.SetFlagMessageBoxClearHandlerOnClose();
				break;
				
			default:
				m_manager.MessageBox(MasterErrorMessage.MessageId.ConnectionError, manager.RequestStatus, new MenuDialogMessageBoxHandler.DelegateResultHandler[]{
					new MenuDialogMessageBoxHandler.DelegateResultHandler(delegate(MenuDialogMessageBoxHandler.DialogResult result) {
						OpenReturnDialog();
					})
				});
				
				m_manager.SetFlagMessageBoxClearHandlerOnClose();
				break;
			
		}		
	}
	
	/// <summary>
	 /// 「いいえ」が選択された場合
	 /// </summary>
	public void OnClickButtonNo()
	{
		// Marking the type as cancel keeps a later Yes tap from acting until InitializeDialog sets
		// a type again; a cancel from the stamina source also shows the recommend ad wall.
		type_ = Type.cancel;
		if (from_ == From.stamina) {
			AdManager.ShowWall(AdManager.WallType.Recommend, false);
		}
		Close();
	}

	/// <summary>
	 /// 呼び出し元に戻る（これがあるのは、ショップに遷移しとくと？）
	 /// </summary>
	void OpenReturnDialog()
	{
		// With no return dialog assigned, closing an error message leaves nothing reopened.
		if(m_returnDialog != null){
		
			m_returnDialog.Open();
		
		}
	}
	
	/// <summary>
	 /// 残念ながら、制御上行動力が満タンである
	 /// </summary>
	void MessageBoxEnegyIsMax()
	{
		OpenResultWindow(true);
	}
	
	void OpenResultWindow(bool error)
	{
		if(m_resultDialog != null){
		
			UILabel label = GameObjectUtil.FindChildObjectComponent<UILabel>(m_resultDialog.gameObject, "LabelText");
				
			// A recovery that succeeded wins over the error flag, so the text reads "recovered"
			// even if the full-stamina path calls this afterwards.
			if(isRecovery_){
				error = false;
			}
			
			if(label != null){
				label.text = error? "行動力はすでに満タンにゃ！": "行動力を回復したにゃ！";
			}
		
			
			m_resultDialog.Open();
		}
	}
	
}
