using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Help panel that raises OnOpened and OnClosed around its activation.
/// </summary>
public class UIBuildHelpPanel : MonoInstance<UIBuildHelpPanel>
{
    private bool isOpened;

    public static Action OnOpened = () => { }; // 패널이 열릴 때 이벤트
    public static Action OnClosed = () => { }; // 패널이 닫힐 때 이벤트

    public bool IsOpened { get { return isOpened; } }

    public void Open()
    {
        isOpened = true;
        // The event fires before activation, so listeners see the panel still inactive.
        OnOpened();

        gameObject.SetActive(true);
    }

    public void Close()
    {
        isOpened = false;
        OnClosed();

        gameObject.SetActive(false);
    }

    // Use this for initialization
    void Start()
    {
        // Starts closed, which raises OnClosed once at startup.
        Close();
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnClickOpenButton()
    {
        Open();
        AudioManager.Instance.Play("Click");
    }

    public void OnClickCloseButton()
    {
        Close();
        AudioManager.Instance.Play("Cancel");
    }
}
