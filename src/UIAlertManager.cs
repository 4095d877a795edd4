using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton that owns at most one alert panel at a time; creating a new alert destroys the
/// previous one before building the next.
/// </summary>
public class UIAlertManager : MonoSingleton<UIAlertManager>
{
    // 이전에 로딩된 씬때문에, UIAlertManager를 로드해놓지 못하는 경우에 대비해서
    // Resources 에서 alertPanel을 읽을 수 있게 prefab path를 지정해둠
    const string alertPanelPrefabPath = "Prefabs/UI/AlertBgPanel";
    public static Action OnOpened = () => { };
    public static Action OnClosed = () => { };
    public Image alertPanelPrefab; // 알림 패널의 프리팹
    private Image alertPanel; // 만들어진 알림 패널
    private bool isShown;
    private bool isCancelable; // 취소가 가능한지?

    public bool IsShown
    {
        get { return isShown; }
    }

    private System.Action callback;
    private System.Action noCallback;

    void Awake()
    {
        // 현재 씬에서 알림창 프리팹이 할당되어있지 않으면  다른 씬에서 만든 alertPanel를 찾음
        if (alertPanelPrefab == null)
        {
            // Falls back to the Resources prefab so alerts still work when no prefab was assigned
            // in this scene.
            alertPanelPrefab = Resources.Load<Image>(alertPanelPrefabPath);
        }
    }

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    /// <summary>
    /// Localizes the body key before showing a confirm-only alert.
    /// </summary>
    public void __(string body)
    {
        string localizedBody = LocalizationHelper.__(body);
        Create(localizedBody);
    }

    public void __(string body, System.Action yesAction)
    {
        string localizedBody = LocalizationHelper.__(body);
        Create(localizedBody, yesAction);
    }

    public void __(string body, System.Action yesAction, System.Action noAction)
    {
        string localizedBody = LocalizationHelper.__(body);
        Create(localizedBody, yesAction, noAction);
    }

    // 예 버튼과 함께 경고창 생성
    public void Create(string body, System.Action yesAction)
    {
        // Hides the no button because only a yes callback is supplied.
        MakeAlertPanel(body);
        alertPanel.GetComponent<UIAlertPanel>().noButton.gameObject.SetActive(false);
        callback = yesAction;
        OnOpened.Invoke();
    }

    // 예, 아니오 버튼과 함께 경고창 생성
    public void Create(string body, System.Action yesAction, System.Action noAction)
    {
        MakeAlertPanel(body);
        callback = yesAction;
        noCallback = noAction;
        OnOpened.Invoke();
    }

    // 예, 아니오 버튼, 취소 버튼과 함께 경고창 생성
    public void Create(string body, System.Action yesAction, System.Action noAction, bool cancelable)
    {
        // Must be set before MakeAlertPanel, which reads it to toggle the cancel button and then
        // clears it for the other overloads.
        isCancelable = cancelable;
        MakeAlertPanel(body);
        callback = yesAction;
        noCallback = noAction;
        OnOpened.Invoke();
    }

    // 확인 버튼만 있는 경고창 생성
    public void Create(string body)
    {
        MakeAlertPanel(body);
        alertPanel.GetComponent<UIAlertPanel>().noButton.gameObject.SetActive(false);
        OnOpened.Invoke();
    }

    /// <summary>
    /// Clears both callbacks first, so an overload that sets none leaves no handler from an earlier
    /// alert.
    /// </summary>
    private void MakeAlertPanel(string body)
    {
        callback = null;
        noCallback = null;

        if (alertPanelPrefab == null)
        {
            Debug.LogWarning("Couldn't find prefab from Prefabs/UI/AlertBgPanel");
        }

        if (isShown)
        {
        }

        // DestroyImmediate removes the old panel in the same frame, so two panels never overlap
        // under the canvas.
        if (alertPanel)
        {
            DestroyImmediate(alertPanel.gameObject);
        }

        // 중복생성 방지
        isShown = true;

        // 패널 생성
        Canvas canvas = FindObjectOfType(typeof(Canvas)) as Canvas;
        // Uses the first Canvas found in the scene; with no Canvas or no prefab, the following
        // lines throw.
        alertPanel = Instantiate(alertPanelPrefab, Vector3.zero, Quaternion.identity) as Image;
        alertPanel.gameObject.SetActive(true);
        alertPanel.transform.SetParent(canvas.transform, false);
        // Drawn last so the alert renders above the other children of the canvas.
        alertPanel.transform.SetAsLastSibling();

        // 텍스트 출력
        UIAlertPanel panelComponent = alertPanel.GetComponent<UIAlertPanel>();
        panelComponent.bodyText.text = body;

        // 콜백 등록
        panelComponent.OnClicked += this.ClickedCallback;

        // 취소 버튼 on/off
        if (isCancelable)
        {
            panelComponent.cancelButton.gameObject.SetActive(true);
        }
        else
        {
            panelComponent.cancelButton.gameObject.SetActive(false);
        }
        isCancelable = false;
    }

    /// <summary>
    /// Unsubscribes, hides and destroys the panel before running the user callback, so a callback
    /// that opens a new alert gets a fresh panel.
    /// </summary>
    public void ClickedCallback(UIAlertPanel.RESPONSE response)
    {
        // 패널이 갖고있던 콜백함수 지우기
        UIAlertPanel panelComponent = alertPanel.GetComponent<UIAlertPanel>();
        panelComponent.OnClicked -= this.ClickedCallback;

        // 보이는 상태 변경
        isShown = false;

        // 알림창 close 이벤트
        OnClosed.Invoke();

        // 알림창 오브젝트 제거
        Destroy(alertPanel.gameObject);

        // YES or NO with a null callback plays no sound and does nothing.
        if (response == UIAlertPanel.RESPONSE.YES && callback != null)
        {
            AudioManager.Instance.Play("Click");
            callback();
        }
        else if (response == UIAlertPanel.RESPONSE.NO && noCallback != null)
        {
            AudioManager.Instance.Play("Cancel");
            noCallback();
        }
        else if (response == UIAlertPanel.RESPONSE.CANCEL)
        {
            AudioManager.Instance.Play("Cancel");
        }
    }
}
