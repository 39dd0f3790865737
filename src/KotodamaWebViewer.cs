/*
 * Shows a server page in a native web view inside a window, with the URL taken from the browser
 * URL master by id. The OpenWindow overloads choose an id and an optional suffix, rebuild url, and
 * call SetOpen. SetOpen replaces any existing view, opens the window and creates the web view with
 * the user id and an encrypted token appended to the URL. Page messages close the viewer or switch
 * scenes. The static WebViewDispOff flag hides or shows the view from any code.
 */
using UnityEngine;
using UnityEngine.UI;
using UniLinq;

public class KotodamaWebViewer : MonoBehaviour
{
    private static bool _WebViewDispOff;
    public static bool WebViewDispOff;

    public bool IsActive
    {
        get
        {
            // Counts as active in every window state except Close and None.
            return windowControll.windowState != WindowController.WindowState.Close && windowControll.windowState != WindowController.WindowState.None;
        }
    }

    public string url;
    private WebViewObject webViewObject;

    public UIButton openButton;

    public WindowController windowControll;

    public UIButton YesBtn;
    public UIButton NoBtn;
    public UIButton CloseBtn;

    public m_BrowserUrl.Id url_id = m_BrowserUrl.Id.InfoTop;

    /// <summary>
    /// Margins are scaled from a 640x960 layout; on a 1280x1920 screen the left margin is 60 and
    /// the bottom margin is 400.
    /// </summary>
    private int leftMargin = 30 * Screen.width / 640;
    private int topMargin = 30 * Screen.height / 960;
    private int rightMargin = 30 * Screen.width / 640;
    private int bottomMargin = 200 * Screen.height / 960;

    private void OpenWebView()
    {
        if (string.IsNullOrEmpty(url))
        {
            return;
        }

        int id;
        string ky;
        string iv;

        // Without a readable registration file, the request goes out with user id 0 and the shared
        // key and iv.
        try
        {
            u_User data = KotodamaFileManager.readEncFile<u_User>("data", "registerdiddata");
            id = data.id;
            ky = data.ky;
            iv = data.iv;
        }
        catch (System.Exception)
        {
            id = 0;
            ky = "COMMON_KEY_PLACEHOLDER";
            iv = "COMMON_IV_PLACEHOLDER";
        }

        //暗号化するデータを作る
        HttpSendDataBase sendData = new HttpSendDataBase();

        sendData.httpDataHead = new SendDataHead();
        sendData.httpDataHead.token = KotodamaDataManager.nowTime;

        // The token is KotodamaDataManager's current time, encrypted with the user's key and iv
        // and then made URL-safe Base64.
        string testEncry = SingletonMonoBehaviour<KotodamaHttpServer>.instance.EncodeData(sendData, ky, iv);

        testEncry = CommonEncoder.base64UrlsafeEncode(testEncry);


        //ユーザIDの付加
        url += url.Contains("?") ? "&" : "?";

        url += "u=" + id;

        url += "&c=" + WWW.EscapeURL(testEncry);

        // Windows環境ではWebViewを生成しない
        if (Application.platform == RuntimePlatform.WindowsEditor
            || Application.platform == RuntimePlatform.WindowsPlayer
            || Application.platform == RuntimePlatform.WindowsWebPlayer
            || Application.platform == RuntimePlatform.WP8Player)
        {
            return;
        }

        webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
        webViewObject.Init((msg) =>
        {
            // Messages are split on underscores. "end" closes the view and destroys this viewer's
            // object, "scene_Title" loads the level Title, and any other command is ignored.
            string[] param = msg.Split('_');

            switch (param[0])
            {
                case "end":
                    KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
                    Destroy(webViewObject.gameObject);
                    Destroy(gameObject);
                    break;

                case "scene":
                    KotodamaSound.PlaySE(KotodamaSound.SeList.FixOk);
                    Application.LoadLevel(param[1]);
                    break;
            }
        });
        KotodamaSound.PlaySE(KotodamaSound.SeList.Select);
        webViewObject.LoadURL(this.url);

        webViewObject.SetMargins(leftMargin, topMargin, rightMargin, bottomMargin);
        webViewObject.SetVisibility(!WebViewDispOff);
    }

    //IdからURLのセット
    private void SetUrl()
    {
        // The browser URL master must contain a record for url_id. Its path is appended after the
        // domain and env.
        m_BrowserUrl _data = KotodamaDataManager.getMst<m_BrowserUrl>().Where(p => p.id == (int)url_id).FirstOrDefault();
        url = "http://" + KotodamaSetting.domain + "/" + KotodamaSetting.env + "/" + _data.url;
    }

    private void SetUrl(string _str)
    {
        m_BrowserUrl _data = KotodamaDataManager.getMst<m_BrowserUrl>().Where(p => p.id == (int)url_id).FirstOrDefault();
        // Works like SetUrl but appends _str, such as a query string, after the stored path.
        url = "http://" + KotodamaSetting.domain + "/" + KotodamaSetting.env + "/" + _data.url + _str;
    }

    public void OpenWindow()
    {
        SetUrl();
        SetOpen();
    }

    public void OpenWindow(string _str)
    {
        SetUrl(_str);
        SetOpen();
    }

    public void OpenWindow(m_BrowserUrl.Id _Id)
    {
        url_id = _Id;
        SetUrl();
        SetOpen();
    }

    public void OpenWindow(m_BrowserUrl.Id _Id, string _str)
    {
        url_id = _Id;
        SetUrl(_str);
        SetOpen();
    }

    public void SetOpen()
    {
        // Destroying the old view first keeps at most one native view per viewer on screen.
        if (webViewObject != null)
        {
            Destroy(webViewObject.gameObject);
        }

        windowControll.Open();
        OpenWebView();
    }

    private void CloseWindow()
    {
        KotodamaSound.PlaySE(KotodamaSound.SeList.Ok);
        if (webViewObject != null)
        {
            Destroy(webViewObject.gameObject);
        }
    }

    private void Awake()
    {
        //------------------------
        //ボタンによるイベントの登録
        //------------------------

        //開く場合
        if (openButton != null)
        {
            EventDelegate.Add(openButton.onClick, OpenWindow);
        }


        //閉じる 
        EventDelegate.Add(windowControll.closeButton.onClick, CloseWindow);
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Applies the static flag only when it differs from the last applied value, so a change
        // made by any code takes effect on the next frame.
        if (_WebViewDispOff != WebViewDispOff)
        {
            _WebViewDispOff = WebViewDispOff;

            if (webViewObject != null)
            {
                webViewObject.SetVisibility(!WebViewDispOff);
            }
        }
    }

    public void OpenaAreement()
    {
        // Reuses the normal open path for the license page, but swaps the close button for accept
        // and decline buttons.
        url_id = m_BrowserUrl.Id.License;

        YesBtn.gameObject.SetActive(true);
        NoBtn.gameObject.SetActive(true);
        CloseBtn.gameObject.SetActive(false);

        EventDelegate.Add(YesBtn.onClick, AreementYes);
        EventDelegate.Add(NoBtn.onClick, AreementNo);

        windowControll.Open();

        SetUrl();
        OpenWebView();
    }

    private void AreementYes()
    {
        windowControll.Close();
        CloseWindow();
    }

    private void AreementNo()
    {
        Application.Quit();
    }
}
