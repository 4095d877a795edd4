// Stand-in for the Android native pop-ups plug-in (Stan's Assets Android Native): dialogs and the rate page.
using System;
using UnityEngine;

public enum AndroidDialogResult { YES, NO, CLOSED }

public class AndroidDialog : MonoBehaviour {
	// Invoked by whoever plays the user with the chosen answer.
	public Action<AndroidDialogResult> ActionComplete = delegate {};

	public string title { get; private set; }
	public string message { get; private set; }
	public string yes { get; private set; }
	public string no { get; private set; }

	public static AndroidDialog Create(string title, string message, string yes, string no) {
		AndroidDialog dialog = new GameObject("AndroidDialog").AddComponent<AndroidDialog>();
		dialog.title = title;
		dialog.message = message;
		dialog.yes = yes;
		dialog.no = no;
		Debug.Log("AndroidDialog: " + title + ": " + message + " [" + yes + "/" + no + "]");
		return dialog;
	}
}

public static class AN_PoupsProxy {
	public static void OpenAppRatePage(string url) {
		Application.OpenURL(url);
	}
}
