using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests {
	public UiTests () { Scene.Reset (); }

	// A scene object carrying T, under parent when given; inactive ones wait with Awake until activated.
	internal static T Make<T> (string name, Component parent = null, bool active = true) where T : Component {
		GameObject go = new GameObject (name);
		go.SetActive (active);
		if (parent != null) {
			go.transform.SetParent (parent.transform, false);
		}
		return go.AddComponent<T> ();
	}

	// The scene's AudioManager with its AudioSource and the "Click" and "Cancel" clips.
	internal static void MakeAudio () {
		AudioManager audio = Make<AudioManager> ("Audio");
		audio.gameObject.AddComponent<AudioSource> ();
		foreach (string clip in new[] { "Click", "Cancel" }) {
			audio.clips.Add (new AudioClip { name = clip });
		}
	}

	// What the action writes to the console.
	internal static string Log (Action action) {
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		try {
			action ();
		} finally {
			Console.SetOut (old);
		}
		return log.ToString ();
	}

	// Palette: 27 RGB levels, brown and gray, then the materials' colors; lookup by name; default gray.
	[Fact]
	public void PaletteOrderAndLookups () {
		ColorSet set = Make<ColorSet> ("ColorSet");
		Material red = new Material { name = "Red", color = Color.red };
		set.colors.Add (red);
		List<Color> colors = set.GetColors ();
		Assert.Equal (30, colors.Count);
		Assert.Equal (new Color (0f, 0f, 0.5f, 1f), colors[1]);
		Assert.Equal (new Color (1f, 0f, 0f, 1f), colors[18]);
		Assert.Equal (new Color (1f, 1f, 1f, 1f), colors[26]);
		Assert.Equal (new[] { ColorUtil.Brown, ColorUtil.Gray, Color.red }, colors.GetRange (27, 3));
		Assert.Same (red, set.GetByName ("Red"));
		Assert.Null (set.GetByName ("Blue"));
		Assert.Equal (Color.gray, set.GetDefaultColor ());
	}

	// Grid: positions snap to half units and clamp to +-100; unit indices count half units.
	[Fact]
	public void GridSnapsToHalfUnitsAndClamps () {
		GridManager grid = GridManager.Instance;
		Assert.Equal (new Vector3 (1.5f, -0.5f, 0f), grid.WorldToGrid (new Vector3 (1.3f, -0.6f, 0.2f)));
		Assert.Equal (new Vector3 (100f, -100f, 2f), grid.WorldToGrid (new Vector3 (250f, -180.2f, 2.1f)));
		Assert.Equal (new Vector3 (3f, -1f, 0f), grid.WorldToUnit (new Vector3 (1.3f, -0.6f, 0.2f)));
		Assert.Equal (new Vector3 (200f, -200f, 4f), grid.WorldToUnit (new Vector3 (250f, -180.2f, 2.1f)));
	}

	// The light keeps on the line through its target at its distance, turned as the target, frame by frame.
	[Fact]
	public void LightFollowsTarget () {
		Transform car = new GameObject ("Car").transform;
		car.position = new Vector3 (3f, 0f, 4f);
		LightFollowCamera light = Make<LightFollowCamera> ("Light");
		light.gameObject.AddComponent<Light> ();
		light.target = car;
		light.distance = 50f;
		EngineHost.Step ();
		Assert.True (light.transform.position == new Vector3 (30f, 0f, 40f));
		car.position = new Vector3 (0f, 2f, 0f);
		car.rotation = Quaternion.Euler (0f, 90f, 0f);
		EngineHost.Step ();
		Assert.True (light.transform.position == new Vector3 (0f, 50f, 0f));
		Assert.True (light.transform.rotation == car.rotation);
	}

	// SmoothFollower moves by its own time step (not the frame's); a reset snaps with no velocity.
	[Fact]
	public void SmoothFollowerUsesItsOwnStep () {
		SmoothFollower follower = new SmoothFollower (0.1f, 0f);
		follower.Update (Vector3.zero, 0.1f, true);
		Assert.True (follower.Update (Vector3.right, 0.1f) == new Vector3 (0.1f, 0f, 0f));
		Assert.True (follower.GetVelocity () == Vector3.right);
		Assert.Equal (new Vector3 (5f, 5f, 5f), follower.Update (new Vector3 (5f, 5f, 5f), 0.1f, true));
		Assert.Equal (Vector3.zero, follower.GetVelocity ());
	}

	// Take, then the camera's next post-render hands one screen-sized texture to the callback.
	[Fact]
	public void ScreenCaptureTakesOneFrame () {
		ScreenCapture capture = Make<ScreenCapture> ("Camera");
		List<Texture2D> shots = new List<Texture2D> ();
		capture.Take (shots.Add);
		Assert.Empty (shots);
		EngineHost.Step (2);
		Assert.Single (shots);
		Assert.Equal (new[] { Screen.width, Screen.height }, new[] { shots[0].width, shots[0].height });
	}

	// A canvas, the alert prefab as a scene holds it, the manager and the audio.
	static UIAlertManager MakeAlerts (out Canvas canvas) {
		canvas = Make<Canvas> ("Canvas");
		canvas.gameObject.AddComponent<RectTransform> ();
		UIAlertPanel prefab = Make<UIAlertPanel> ("AlertBgPanel");
		prefab.gameObject.AddComponent<RectTransform> ();
		prefab.bodyText = Make<Text> ("Body", prefab);
		prefab.yesButton = Make<Button> ("Yes", prefab);
		prefab.noButton = Make<Button> ("No", prefab);
		prefab.cancelButton = Make<Button> ("Cancel", prefab);
		UIAlertManager alerts = Make<UIAlertManager> ("Alerts");
		alerts.alertPanelPrefab = prefab.gameObject.AddComponent<Image> ();
		EngineHost.MarkPrefab (prefab.gameObject);
		MakeAudio ();
		return alerts;
	}

	// Yes and no run their callbacks with their sounds; the panel closes and goes; open/close events.
	[Fact]
	public void AlertRunsYesAndNoCallbacks () {
		UIAlertManager alerts = MakeAlerts (out Canvas canvas);
		string said = "";
		UIAlertManager.OnOpened = () => said += "open ";
		UIAlertManager.OnClosed = () => said += "close ";
		alerts.Create ("Sure?", () => said += "yes ", () => said += "no ");
		UIAlertPanel panel = canvas.GetComponentsInChildren<UIAlertPanel> ()[0];
		Assert.True (alerts.IsShown);
		Assert.Equal ("Sure?", panel.bodyText.text);
		Assert.True (panel.noButton.IsActive ());
		Assert.False (panel.cancelButton.IsActive ());
		Assert.Contains ("Play: Cancel", Log (panel.OnClickedNo));
		Assert.Equal ("open close no ", said);
		Assert.False (alerts.IsShown);
		EngineHost.Step ();
		Assert.Empty (canvas.GetComponentsInChildren<UIAlertPanel> ());
		alerts.Create ("Saved", () => said += "yes");
		panel = canvas.GetComponentsInChildren<UIAlertPanel> ()[0];
		Assert.False (panel.noButton.IsActive ());
		Assert.Contains ("Play: Click", Log (panel.OnClickedYes));
		Assert.EndsWith ("close yes", said);
	}

	// Cancel shows only on a cancelable alert, not on a later one; no callback closes quietly; a new alert replaces the old.
	[Fact]
	public void AlertButtonsAndReplacement () {
		UIAlertManager alerts = MakeAlerts (out Canvas canvas);
		string said = "";
		alerts.Create ("Leave?", () => said += "yes", () => said += "no", true);
		UIAlertPanel panel = canvas.GetComponentsInChildren<UIAlertPanel> ()[0];
		Assert.True (panel.cancelButton.IsActive ());
		Assert.Contains ("Play: Cancel", Log (panel.OnClickCancel));
		Assert.Equal ("", said);
		alerts.Create ("Again?", () => said += "yes", () => said += "no");
		Assert.False (canvas.GetComponentsInChildren<UIAlertPanel> ()[0].cancelButton.IsActive ());
		alerts.__ ("MATCH_FAILED");
		panel = Assert.Single (canvas.GetComponentsInChildren<UIAlertPanel> ());
		Assert.Equal ("Matching failed.", panel.bodyText.text);
		Assert.DoesNotContain ("Play:", Log (panel.OnClickedYes));
		Assert.False (alerts.IsShown);
		Assert.Equal ("", said);
	}

	// Awake activates the listed inactive panels.
	[Fact]
	public void AutoEnableActivatesPanels () {
		Image panel = Make<Image> ("Panel", null, false);
		UIAutoEnable auto = Make<UIAutoEnable> ("Canvas", null, false);
		auto.enablePanels = new[] { panel };
		auto.gameObject.SetActive (true);
		Assert.True (panel.gameObject.activeSelf);
	}

	// Time as mm:ss (negative clamps to zero), enemies left/total, speed in km/h.
	[Fact]
	public void BattleInfoTexts () {
		UIBattleInfoPanelManager info = Make<UIBattleInfoPanelManager> ("Info");
		info.gameTimeText = Make<Text> ("Time", info);
		info.enemyNumText = Make<Text> ("Enemies", info);
		info.playerSpeedText = Make<Text> ("Speed", info);
		info.GameTime = 125.7f;
		Assert.Equal ("02:05", info.gameTimeText.text);
		info.GameTime = -3f;
		Assert.Equal ("00:00", info.gameTimeText.text);
		info.TotalEnemyNum = 5;
		info.EnemyNum = 3;
		Assert.Equal ("3/5", info.enemyNumText.text);
		info.PlayerSpeed = 40f;
		Assert.Equal ("50.0 km/h", info.playerSpeedText.text);
	}

	// A message clears after its time; a newer one is not cleared by the older one's timer.
	[Fact]
	public void NotificationClearsAfterItsTime () {
		UIBattleNotificationText note = Make<UIBattleNotificationText> ("Note", null, false);
		note.text = Make<Text> ("Text", note);
		note.gameObject.SetActive (true);
		note.Notify ("First", 1f);
		EngineHost.Step (25);
		Assert.Equal ("First", note.text.text);
		note.__ ("MATCH_FAILED", 1f);
		EngineHost.Step (30);
		Assert.Equal ("Matching failed.", note.text.text);
		EngineHost.Step (25);
		Assert.Equal ("", note.text.text);
	}

	// Starts closed; the button opens it and pauses; quit and retry close (resume) and then raise.
	[Fact]
	public void PausePanelAndButton () {
		string said = "";
		UIBattlePausePanel.OnPaused = paused => said += paused ? "P" : "p";
		UIBattlePausePanel.OnOpened = () => said += "O";
		UIBattlePausePanel.OnClosed = () => said += "C";
		UIBattlePausePanel.OnQuit = () => said += "Q";
		UIBattlePausePanel.OnRetried = () => said += "R";
		UIBattlePausePanel pause = Make<UIBattlePausePanel> ("Pause");
		pause.retryButton = Make<Button> ("Retry", pause);
		UIBattlePauseButton button = Make<UIBattlePauseButton> ("PauseButton");
		EngineHost.Step ();
		Assert.False (pause.gameObject.activeSelf);
		button.HandleButtonClicked ();
		Assert.True (pause.gameObject.activeSelf && pause.IsOpened);
		pause.OnClickQuitButton ();
		Assert.False (pause.gameObject.activeSelf || pause.IsOpened);
		button.HandleButtonClicked ();
		pause.OnClickRetryButton ();
		Assert.Equal ("CpOPCpQOPCpR", said);
		pause.IsMultiplay = true;
		Assert.False (pause.retryButton.gameObject.activeSelf);
		pause.IsMultiplay = false;
		Assert.True (pause.retryButton.gameObject.activeSelf);
	}

	// Starts hidden; one result text at a time; multiplay toggles retry, medal row, continue; texts; button events.
	[Fact]
	public void ResultPanel () {
		UIBattleResultPanel result = Make<UIBattleResultPanel> ("Result");
		Text[] outcomes = { result.victoryText = Make<Text> ("Victory", result), result.drawText = Make<Text> ("Draw", result), result.defeatText = Make<Text> ("Defeat", result) };
		result.medalText = Make<Text> ("Medal", Make<RectTransform> ("MedalRow", result));
		result.moneyText = Make<Text> ("Money", result);
		result.retryButton = Make<Button> ("Retry", result);
		result.backButton = Make<Button> ("Back", result);
		result.continueButton = Make<Button> ("Continue", result);
		EngineHost.Step ();
		Assert.False (result.gameObject.activeSelf || result.continueButton.gameObject.activeSelf);
		result.Show ();
		Action[] shows = { result.ShowVictory, result.ShowDraw, result.ShowDefeat };
		for (int i = 0; i < 3; i++) {
			shows[i] ();
			Assert.Equal (new[] { i == 0, i == 1, i == 2 }, Array.ConvertAll (outcomes, t => t.IsActive ()));
		}
		GameObject medalRow = result.medalText.transform.parent.gameObject;
		result.ShowContinueButton ();
		result.IsMultiplay = true;
		Assert.Equal (new[] { false, true, false }, new[] { result.retryButton.IsActive (), medalRow.activeSelf, result.continueButton.IsActive () });
		result.IsMultiplay = false;
		Assert.Equal (new[] { true, false, false }, new[] { result.retryButton.IsActive (), medalRow.activeSelf, result.continueButton.IsActive () });
		result.Money = 1200;
		result.Medal = 3;
		Assert.Equal ("1200 3", result.moneyText.text + " " + result.medalText.text);
		string said = "";
		UIBattleResultPanel.OnRetried = () => said += "R";
		UIBattleResultPanel.OnQuit = () => said += "Q";
		UIBattleResultPanel.OnContinued = () => said += "C";
		result.HandleRetryButtonClicked ();
		result.HandleBackButtonClicked ();
		result.HandleInsentiveButttonClicked ();
		Assert.Equal ("RQC", said);
	}

	// A 3-second countdown shows 3, 2, 1, then completes, then hides.
	[Fact]
	public void StartCountdownShowsThreeTwoOne () {
		UIBattleStartPanel start = Make<UIBattleStartPanel> ("Start");
		start.countDownText = Make<Text> ("Count", start);
		EngineHost.Step ();
		string said = "";
		start.OnCountDownCompleted = () => said += "done ";
		start.OnHidden = () => said += "hidden";
		start.StartCountDown (3f);
		List<string> shown = new List<string> { start.countDownText.text };
		for (int i = 0; i < 200 && start.gameObject.activeSelf; i++) {
			EngineHost.Step ();
			if (start.gameObject.activeSelf && shown[shown.Count - 1] != start.countDownText.text) {
				shown.Add (start.countDownText.text);
			}
		}
		Assert.Equal (new[] { "3", "2", "1" }, shown);
		Assert.Equal ("done hidden", said);
		Assert.False (start.gameObject.activeSelf);
	}

	// The help button opens and closes the help panel (closed at start) with events and sounds.
	[Fact]
	public void BuildHelpPanelAndButton () {
		string said = "";
		UIBuildHelpPanel.OnOpened = () => said += "O";
		UIBuildHelpPanel.OnClosed = () => said += "C";
		MakeAudio ();
		UIBuildHelpPanel help = Make<UIBuildHelpPanel> ("Help");
		UIBuildHelpButton button = Make<UIBuildHelpButton> ("HelpButton");
		EngineHost.Step ();
		Assert.False (help.gameObject.activeSelf);
		Assert.Contains ("Play: Click", Log (button.OpenBuildHelpPanel));
		Assert.True (help.gameObject.activeSelf && help.IsOpened);
		Assert.Contains ("Play: Cancel", Log (button.CloseBuildHelpPanel));
		Assert.False (help.gameObject.activeSelf || help.IsOpened);
		Assert.Equal ("COC", said);
	}

	// Collision and trigger messages log their lines.
	[Fact]
	public void CollisionLoggerLogs () {
		_CollisionDetector detector = Make<_CollisionDetector> ("Detector");
		BoxCollider wall = Make<BoxCollider> ("Wall");
		string log = Log (() => {
			detector.SendMessage ("OnCollisionEnter", new Collision (wall, Vector3.forward));
			detector.SendMessage ("OnTriggerEnter", wall);
		});
		Assert.Contains ("UnityEngine.Collision:collides", log);
		Assert.Contains ("Wall (UnityEngine.BoxCollider):enter", log);
	}
}
