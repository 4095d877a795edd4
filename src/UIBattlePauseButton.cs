/*
 * Opens the shared pause panel when this handler is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBattlePauseButton : MonoInstance<UIBattlePauseButton>
{
    public void HandleButtonClicked()
    {
        UIBattlePausePanel.Instance.Open();
    }
}
