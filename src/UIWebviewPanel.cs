/*
 * Shows and hides itself by toggling its own GameObject, exposes the size of its bar, and maps
 * each button's click handler to one OnBrowserButtonClicked call carrying that button.
 */
using UnityEngine;
using System;

/// <summary>
/// The web view's panel: its button bar raises OnBrowserButtonClicked for WebviewManager.
/// </summary>
public class UIWebviewPanel : MonoInstance<UIWebviewPanel> {

	public enum BrowserButton {
		FORWARD,
		BACK,
		RELOAD,
		CLOSE
	}

	/// <summary>
	/// The empty starting delegate means a click with no subscriber does nothing instead of
	/// throwing.
	/// </summary>
	public static Action<BrowserButton> OnBrowserButtonClicked = (BrowserButton button) => {};

	public RectTransform bar;

	public Vector2 GetBarSizeDelta() {
		return bar.sizeDelta;
	}

	public void Open() {
		gameObject.SetActive(true);
	}

	public void Close() {
		gameObject.SetActive(false);
	}

	public void OnClickForward() {
		OnBrowserButtonClicked(BrowserButton.FORWARD);
	}

	public void OnClickBack() {
		OnBrowserButtonClicked(BrowserButton.BACK);
	}

	public void OnClickReload() {
		OnBrowserButtonClicked(BrowserButton.RELOAD);
	}

	public void OnClickClose() {
		OnBrowserButtonClicked(BrowserButton.CLOSE);
	}
}
