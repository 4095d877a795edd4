/*
 * Shows a battle message in one Text for a set time (2 seconds by default) and then blanks it. A
 * new message replaces the old one and restarts the timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//배틀씬 Notification Text
public class UIBattleNotificationText : MonoInstance<UIBattleNotificationText>
{
    public Text text;

    void Awake()
    {
        base.Awake();

        text.text = string.Empty;
    }

    public void __(string message, float time = 2f)
    {
        string localizedString = LocalizationHelper.__(message);

        Notify(localizedString, time);
    }

    public void Notify(string message, float time = 2f)
    {
        // Stops the older message's timer, so it cannot clear the newer message early.
        StopAllCoroutines();
        StartCoroutine(_Notify(message, time));
    }

    private IEnumerator _Notify(string message, float time)
    {
        // The message is localized here as well, so text that arrives through __ passes through
        // LocalizationHelper a second time.
        string localizaed = LocalizationHelper.__(message);
        text.text = localizaed;
        yield return new WaitForSeconds(time);

        text.text = string.Empty;
    }
}
