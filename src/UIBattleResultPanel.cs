/*
 * End-of-battle result panel. It shows victory, draw or defeat text, money and medal values, and
 * retry, back and continue buttons. Button handlers play a click sound and raise OnRetried, OnQuit
 * or OnContinued for other code to act on. IsMultiplay switches the layout between multiplayer and
 * single play, and Start hides the panel and its continue button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 전투씬 결과 패널
/// </summary>
public class UIBattleResultPanel : MonoInstance<UIBattleResultPanel>
{
    public Text victoryText;
    public Text drawText;
    public Text defeatText;
    public Text moneyText;
    public Text medalText;
    public Button retryButton;
    public Button backButton;
    public Button continueButton;

    private bool isMultiplay;
    private int money;
    private int medal;

    public static System.Action OnQuit = () => { }; // 게임 종료 이벤트
    public static System.Action OnRetried = () => { }; // 게임 재시작 이벤트
    public static System.Action OnContinued = () => { }; // 게임 계속 이벤트

    /// <summary>
    /// Multiplayer hides retry and continue and shows the medal row; single play shows retry, hides
    /// the medal row and leaves continue as it was.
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

                if (medalText)
                {
                    // Toggles medalText's parent object, so everything under that parent is shown
                    // or hidden together.
                    medalText.transform.parent.gameObject.SetActive(true);
                }

                if (continueButton)
                {
                    continueButton.gameObject.SetActive(false);
                }
            }
            else
            {
                if (retryButton)
                {
                    retryButton.gameObject.SetActive(true);
                }

                if (medalText)
                {
                    medalText.transform.parent.gameObject.SetActive(false);
                }
            }
        }
    }

    public int Money
    {
        get { return money; }
        set
        {
            money = value;
            moneyText.text = money.ToString();
        }
    }

    public int Medal
    {
        get { return medal; }
        set
        {
            medal = value;
            medalText.text = medal.ToString();
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Hides the panel in Start, so it stays hidden until Show is called.
        HideContinueButton();
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        // Each Hide resets the continue button to hidden, so it appears again only through
        // ShowContinueButton.
        HideContinueButton();
        gameObject.SetActive(false);
    }

    public void ShowContinueButton()
    {
        if (continueButton)
        {
            continueButton.gameObject.SetActive(true);
        }
    }

    public void HideContinueButton()
    {
        if (continueButton)
        {
            continueButton.gameObject.SetActive(false);
        }
    }

    public void ShowMoneyText()
    {
        if (moneyText)
        {
            moneyText.gameObject.SetActive(true);
        }
    }

    public void HideMoneyText()
    {
        if (moneyText)
        {
            moneyText.gameObject.SetActive(false);
        }
    }

    public void ShowMedalText()
    {
        if (medalText)
        {
            medalText.gameObject.SetActive(true);
        }
    }

    public void HideMedalText()
    {
        if (medalText)
        {
            medalText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Leaves exactly one of the three result texts active and switches on the money and medal
    /// labels; in single play the medal label's parent stays hidden.
    /// </summary>
    public void ShowVictory()
    {
        victoryText.gameObject.SetActive(true);
        defeatText.gameObject.SetActive(false);
        drawText.gameObject.SetActive(false);

        ShowMedalText();
        ShowMoneyText();
    }

    public void ShowDraw()
    {
        defeatText.gameObject.SetActive(false);
        victoryText.gameObject.SetActive(false);
        drawText.gameObject.SetActive(true);

        ShowMedalText();
        ShowMoneyText();
    }

    public void ShowDefeat()
    {
        defeatText.gameObject.SetActive(true);
        victoryText.gameObject.SetActive(false);
        drawText.gameObject.SetActive(false);

        ShowMedalText();
        ShowMoneyText();
    }

    /// <summary>
    /// Plays the sound and then raises OnRetried; the panel stays visible unless a listener hides
    /// it.
    /// </summary>
    public void HandleRetryButtonClicked()
    {
        AudioManager.Instance.Play("Click");
        OnRetried();
    }

    public void HandleBackButtonClicked()
    {
        AudioManager.Instance.Play("Click");
        OnQuit();
    }

    public void HandleInsentiveButttonClicked()
    {
        AudioManager.Instance.Play("Click");
        OnContinued();
    }

    private void GoToRetry()
    {
        // Reloads the scene that is currently loaded.
        Application.LoadLevel(Application.loadedLevel);
    }

    private void GoToMenu()
    {
        // Multiplayer returns to the MultiplayLobby scene; single play returns to Menu.
        if (isMultiplay)
        {
            Application.LoadLevel("MultiplayLobby");
        }
        else
        {
            Application.LoadLevel("Menu");
        }
    }
}
