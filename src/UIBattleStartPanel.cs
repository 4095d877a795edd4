using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a countdown and raises OnCountDownCompleted when it ends.
/// </summary>
public class UIBattleStartPanel : MonoInstance<UIBattleStartPanel>
{
    public Text countDownText;

    public System.Action OnCountDownCompleted = () => {};
    public System.Action OnShown = () => {};
    public System.Action OnHidden = () => {};

    private float elapsedTime;
    private float countDownTime = 3f;
    private bool isCounting;

    // Use this for initialization
    void Start ()
    {
        countDownText.text = countDownTime.ToString();
        Hide();
    }
	
	// Update is called once per frame
	void Update ()
    {
	    if (isCounting)
        {
            elapsedTime += Time.deltaTime;
            // Adds one so the display counts down before reaching zero. Example: with 3 s and 0.4
            // s elapsed, 3.6 shows "4".
            countDownText.text = (countDownTime - elapsedTime + 1).ToString("0");
	        // Completion fires before Hide, so OnHidden runs after the completion listeners.
	        if (elapsedTime >= countDownTime)
	        {
                OnCountDownCompleted();
	            Hide();
	            isCounting = false;
	        }
	    }
	}

    /// <summary>
    /// Restarting mid-count resets the elapsed time and keeps counting.
    /// </summary>
    public void StartCountDown(float countTime = 3f)
    {
        Show();
        countDownTime = countTime;
        countDownText.text = countDownTime.ToString();
        elapsedTime = 0;
        isCounting = true;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        OnShown();
    }

    public void Hide()
    {
        gameObject.SetActive( false );
        OnHidden();
    }
}
