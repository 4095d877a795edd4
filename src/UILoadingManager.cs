/*
 * Turns the assigned loading panel on or off; without a panel, nothing happens.
 */
using UnityEngine;

public class UILoadingManager : MonoSingleton<UILoadingManager> {

	public GameObject panel;

	public void Show() {
		if (panel) {
			panel.SetActive(true);
		}
	}

	public void Hide() {
		if (panel) {
			panel.SetActive(false);
		}
	}
}
