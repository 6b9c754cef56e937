/*
 * Shows a law or terms page in a web view inside a dialog. The caller sets Url, the title type and
 * the previous dialog, then opens it. The web view is created in OnOpenFinish once opening ends,
 * hidden in Close while the previous dialog reopens, and destroyed in OnCloseFinish.
 */
using System;
using UnityEngine;

public class MenuOptionLaw : MenuBaseDialog
{
    public enum Type{
        
        TermOfUse,
        Settlement,
        Commercial
    }

    [SerializeField]
    private GameObject rootObjWeb;
    [SerializeField]
    private UISprite titleSprite;

    private string url;
    private GameObject webView = null;
    private MenuBaseDialog dialogPrev = null;
    [SerializeField]
    private MenuManager menuManager;
    
	/// <summary>
	/// Start this instance.
	/// </summary>
    void Start () { 
	}

	public override void Open(){
		base.Open();
	}

	public override void OnOpenFinish(){
		base.OnOpenFinish();

		SetupWebView();
	}

	/// <summary>
	/// Expects SetupWebView to have run already, since webView is dereferenced here.
	/// </summary>
	public override void Close(){		
		webView.GetComponent<WebViewObject>().SetVisibility(false);

		if (this.dialogPrev !=  null) {
			dialogPrev.Open() ;
		}
		base.Close();
	}

	public override void OnCloseFinish(){
		Destroy(this.webView);
		this.webView = null;
		base.OnCloseFinish();
	}

	public string Url {
		set {
			this.url = value;
		}
	}

	void SetupWebView(){
		// openning URL
		GameObject go = new GameObject("WebViewObject");
		WebViewObject webView = go.AddComponent<WebViewObject>();
		webView.Init (
			cb: (msg) =>
			{
				Debug.Log(msg);
			});
        webView.LoadURL(this.url);
        
        // The top margin is 100 pixels at a screen height of 960 and scales with the height, so a
        // 1920-pixel screen gives a 200-pixel margin.
        float scalefactor = ((float)Screen.height) / 960.0f;
        int margin_height = (int)Mathf.Floor(100.0f * scalefactor);

        webView.SetMargins(0, margin_height, 0, 0);
		webView.SetVisibility (true);

		// The field keeps the GameObject rather than the component, so OnCloseFinish can destroy
		// the whole object.
		this.webView = go;
		this.webView.transform.parent = this.rootObjWeb.transform;
	}
	
    public void SetType(MenuOptionLaw.Type type){
        string spriteName = null;
        switch(type){
        case Type.TermOfUse:
            spriteName = "terms_text_use";
            break;
        case Type.Settlement:
            spriteName = "terms_text_funds";
            break;
        case Type.Commercial:
            spriteName = "terms_text_trading";
            break;
        }
        titleSprite.spriteName = spriteName;
    }

	public void SetPrevDialog(MenuBaseDialog dialog){
		this.dialogPrev = dialog;
	}
}
