/*
 * Shows a native web view above a UIWebviewPanel bar and relays the panel's browser buttons to it.
 * The first OpenUrl creates the WebViewObject, parents the panel to the scene's "Canvas", and sets
 * the view's bottom margin so that it ends where the bar begins. Later calls reuse that setup and
 * only show the view and load the URL. Back, forward and reload run JavaScript in the page, and
 * Close hides the view. The static OnOpened and OnClosed actions tell other code when the view
 * opens or closes.
 */
using UnityEngine;

public class WebviewManager : MonoSingleton<WebviewManager>
{
    /// <summary>
    /// Both actions start as empty lambdas, so they can be invoked without null checks. Listeners
    /// attach with +=.
    /// </summary>
    public static System.Action OnOpened = () => { };
    public static System.Action OnClosed = () => { };

    public GameObject webviewPanelPrefab;
    private WebViewObject webViewObject;

    private bool isOpened;
    private bool isInit;

    private string reloadJS = "location.reload();";
    private string backJS = "history.back();";
    private string forwardJS = "history.forward();";


    public bool IsOpened
    {
        get { return isOpened; }
    }

    void OnEnable()
    {
        // Pairing this with the unsubscribe in OnDisable keeps a disabled manager from reacting to
        // clicks and avoids double subscriptions.
        UIWebviewPanel.OnBrowserButtonClicked += HandleBrowserButtonClicked;
    }

    void OnDisable()
    {
        UIWebviewPanel.OnBrowserButtonClicked -= HandleBrowserButtonClicked;
    }


    void Awake()
    {
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OpenUrl(string url)
    {
        // The setup runs once. isInit stays true afterwards, so the margins computed here are kept
        // for every later open.
        if (!isInit)
        {
            webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
            webViewObject.Init((msg) =>
            {
                
            });

            // webviewPanel のCanvasへのセットと表示
            GameObject panel = MonoInstance<UIWebviewPanel>.Instance.gameObject;
            // Needs a GameObject named "Canvas" that has a Canvas component.
            Canvas parentCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
            panel.transform.SetParent(parentCanvas.transform, false);



            // ここからPanel下のサイズ調整--------------
            // Widthは関係なし
            Vector2 canvasSizeDelta = parentCanvas.GetComponent<RectTransform>().sizeDelta;

            Vector2 barRect = MonoInstance<UIWebviewPanel>.Instance.GetBarSizeDelta();
            // This is the bar's share of the canvas height in canvas units. For example, a bar 100
            // high on a canvas 1000 high gives 0.1, and on a 1920-pixel screen the bottom margin
            // becomes 192.
            float panelLowerRatio = barRect.y / canvasSizeDelta.y;


            // Webview の Bottom マージンをスクリーン上の位置で整形している( WebViewObject.SetMargins が Nativeの実装上スクリーン上のPX指定のため)
            // ネイティブの実装を確認する必要が発生することはほとんどないはず
            int bottomMargin = Mathf.FloorToInt(Screen.height * panelLowerRatio);
            webViewObject.SetMargins(0, 0, 0, bottomMargin);
            // ここまで--------
            isInit = true;
        }

        MonoInstance<UIWebviewPanel>.Instance.Open();
        webViewObject.SetVisibility(true);
        webViewObject.LoadURL(url);

        this.isOpened = true;

        OnOpened();
    }

    public void Close()
    {
        // Close can run before any OpenUrl, when no view exists yet; OnClosed still fires.
        if (webViewObject != null)
        {
            webViewObject.SetVisibility(false);
        }

        this.isOpened = false;

        OnClosed();
    }

    public void HandleBrowserButtonClicked(UIWebviewPanel.BrowserButton button)
    {

        // Clicks that arrive before the first OpenUrl are ignored.
        if (webViewObject == null)
        {
            return;
        }

        switch (button)
        {
            case UIWebviewPanel.BrowserButton.FORWARD:
                webViewObject.EvaluateJS(forwardJS);
                break;
            case UIWebviewPanel.BrowserButton.BACK:
                webViewObject.EvaluateJS(backJS);
                break;
            case UIWebviewPanel.BrowserButton.RELOAD:
                webViewObject.EvaluateJS(reloadJS);
                break;
            case UIWebviewPanel.BrowserButton.CLOSE:
                // Closes the panel first and then hides the view through Close, which also raises
                // OnClosed.
                MonoInstance<UIWebviewPanel>.Instance.Close();
                this.Close();
                break;
        }
    }
}
