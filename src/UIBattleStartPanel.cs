/*
 * Shows a countdown panel. StartCountDown shows it and Update counts the elapsed seconds; when the
 * time is up it raises OnCountDownCompleted, hides itself and stops counting.
 */
using UnityEngine;
using UnityEngine.UI;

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
            // Rounds the time left up, so 3 s counts 3, 2, 1. Example: 0.4 s elapsed shows "3".
            countDownText.text = Mathf.CeilToInt(countDownTime - elapsedTime).ToString();
	        if (elapsedTime >= countDownTime)
	        {
                // The completion event fires before Hide, so its handlers run while the panel is
                // still active and before OnHidden.
                OnCountDownCompleted();
	            Hide();
	            isCounting = false;
	        }
	    }
	}

    public void StartCountDown(float countTime = 3f)
    {
        Show();
        countDownTime = countTime;
        // Shows the time as given until the first Update rounds it up: countTime 2.5 first shows
        // "2.5", then "3".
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
