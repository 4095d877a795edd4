/*
 * Button handlers that open or close the build help panel and play the matching click or cancel
 * sound.
 */
using UnityEngine;

public class UIBuildHelpButton : MonoInstance<UIBuildHelpButton>
{
    public void OpenBuildHelpPanel()
    {
        UIBuildHelpPanel.Instance.Open();
        AudioManager.Instance.Play("Click");
    }

    public void CloseBuildHelpPanel()
    {
        UIBuildHelpPanel.Instance.Close();
        AudioManager.Instance.Play("Cancel");
    }
}
