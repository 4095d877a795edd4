/*
 * Pause panel for the battle scene. Open shows it and Close hides it; each raises OnOpened or
 * OnClosed and then OnPaused with true or false. The quit and retry handlers close the panel first
 * and then raise OnQuit or OnRetried.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

// 전투씬 일시정지 패널
public class UIBattlePausePanel : MonoInstance<UIBattlePausePanel>
{
    public Button retryButton;
    private bool isPaused;
    private bool isOpened;
    private bool isMultiplay;

    public static System.Action<bool> OnPaused = (b) => {}; // 게임 일시정지 이벤트
    public static System.Action OnQuit = () => {}; // 게임 종료 이벤트
    public static System.Action OnRetried = () => {}; // 게임 재시작 이벤트
    public static Action OnOpened = () => { }; // 패널이 열릴 때 이벤트
    public static Action OnClosed = () => { }; // 패널이 닫힐 때 이벤트

    public bool IsOpened { get { return isOpened; } }

    /// <summary>
    /// Multiplayer hides the retry button and single play shows it; an unassigned retryButton is
    /// skipped.
    /// </summary>
    public bool IsMultiplay
    {
        get { return isMultiplay; }
        set
        {
            isMultiplay = value;
            if (isMultiplay)
            {
                if (retryButton)
                {
                    retryButton.gameObject.SetActive(false);
                }
            }
            else
            {
                if (retryButton)
                {
                    retryButton.gameObject.SetActive(true);
                }
            }
        }
    }

    public void Open()
    {
        isOpened = true;
        OnOpened();

        gameObject.SetActive(true);
        isPaused = true;
        OnPaused(isPaused);
    }

    public void Close()
    {
        isOpened = false;
        OnClosed();

        gameObject.SetActive(false);
        isPaused = false;
        OnPaused(isPaused);
    }

    public void DisableRetryButton()
    {
        // Hides the button only when it is assigned, its component is enabled and it is active in
        // the hierarchy; in any other case nothing changes.
        if (retryButton != null && retryButton.enabled && retryButton.IsActive())
        {
            retryButton.gameObject.SetActive(false);
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Closing in Start makes the panel begin hidden, and it raises OnClosed and
        // OnPaused(false) once.
        Close();
    }
	
	// Update is called once per frame
	void Update ()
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

    public void OnClickQuitButton()
    {
        Close();
        // Close runs first, so listeners get OnPaused(false) before OnQuit.
        OnQuit();
        AudioManager.Instance.Play("Click");
    }

    public void OnClickRetryButton()
    {
        Close();
        OnRetried();
        AudioManager.Instance.Play("Click");
    }
}
