/*
 * Checks the game's service wrappers (game-center sign-in and scores, analytics, in-app purchase,
 * the rate-us prompt, version parsing, zip extraction and the web view) against a scene that
 * Scene.Reset clears before each test. Each test builds the objects it needs and calls
 * EngineHost.Step to run frames. It then drives the public API and asserts on what the service
 * singletons and components record. Log swaps Console.Out to capture what an action prints, which
 * is how opened URLs are observed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class ServiceTests {
	/// <summary>
	/// xUnit makes a new instance for every test, so each test starts from a reset scene.
	/// </summary>
	public ServiceTests () { Scene.Reset (); }

	// What the action writes to the console (the engine's log, Application.OpenURL).
	internal static string Log (Action action) {
		TextWriter old = Console.Out;
		StringWriter log = new StringWriter ();
		Console.SetOut (log);
		// The old writer is restored in finally, so a throwing action cannot leave later tests
		// writing into this StringWriter.
		try { action (); } finally { Console.SetOut (old); }
		return log.ToString ();
	}

	static GameObject Child (Transform parent, string name) {
		GameObject go = new GameObject (name);
		// With worldPositionStays false the child keeps its local transform as created instead of
		// being adjusted to the parent.
		go.transform.SetParent (parent, false);
		return go;
	}

	// Init signs in; scores and achievements reach the service; Disconnect signs out and a later Init connects again.
	[Fact]
	public void SignInScoresAchievements () {
		GameCentersManager gc = GameCentersManager.Instance;
		EngineHost.Step ();
		// Nullable, so "event never raised" (null) differs from a raised false.
		bool? auth = null;
		GameCentersManager.OnPlayerAuthenticated += b => auth = b;
		gc.Init ();
		Assert.True (gc.IsConnected && gc.IsAuthenticated && auth == true);
		Assert.Equal (GooglePlayManager.Instance.player.playerId, gc.LocalPlayerInfo.PlayerId);
		gc.SubmitScore (1234, "board");
		long score = 0;
		gc.LoadCurrentPlayerScore ("board", s => score = s);
		Assert.Equal (1234, score);
		gc.UnlockAchievement ("first");
		gc.Disconnect ();
		// After Disconnect the manager's two flags and the player info all report signed out.
		Assert.False (gc.IsConnected || gc.IsAuthenticated || gc.LocalPlayerInfo.IsConnected);
		gc.UnlockAchievement ("second");
		// "second" was unlocked while disconnected and never reached the service, so only "first"
		// is listed.
		Assert.Equal (new[] { "first" }, GooglePlayManager.Instance.UnlockedAchievements);
		gc.Init ();
		Assert.True (gc.IsConnected && gc.IsAuthenticated);
		Assert.True (gc.LocalPlayerInfo.IsConnected);
	}

	// The plug-in services outlive a level load: the board keeps the best score and the player stays signed in.
	[Fact]
	public void ServicesOutliveLevelLoad () {
		GameCentersManager gc = GameCentersManager.Instance;
		EngineHost.Step ();
		gc.Init ();
		gc.SubmitScore (1200, "board");
		// A lower score submitted after a higher one must not replace it; the read after the level
		// load expects 1200.
		gc.SubmitScore (900, "board");
		Application.LoadLevel ("Garage");
		// The frame lets the level load finish before the board is read.
		EngineHost.Step ();
		long score = 0;
		gc.LoadCurrentPlayerScore ("board", s => score = s);
		Assert.Equal (1200, score);
		Assert.NotNull (GooglePlayManager.Instance.player);
	}

	// Hits reach the GoogleAnalyticsV4 beside the tracker; a second tracker destroys itself; none reach it once the tracker is gone.
	[Fact]
	public void Analytics () {
		GameObject go = new GameObject ("GA");
		GoogleAnalyticsV4 ga = go.AddComponent<GoogleAnalyticsV4> ();
		go.AddComponent<GoogleAnalyticsTracker> ();
		EngineHost.Step ();
		Assert.Equal (CurrentBundleVersion.version, ga.bundleVersion);
		GoogleAnalyticsTracker.LogEvent ("Purchase", "Block", "1", 2);
		// Event hits read "event: " followed by category/action/label/value joined by slashes.
		Assert.Equal ("event: Purchase/Block/1/2", ga.LastHit);
		GoogleAnalyticsTracker.TrackOpenUrl ("http://x");
		Assert.Equal ("screen: OpenUrl:http://x", ga.LastHit);
		Application.LoadLevel ("Garage");
		EngineHost.Step ();
		GoogleAnalyticsTracker.TrackAppviewByLevelName ("/top");
		// The screen name is prefixed with the loaded level's name, so "/top" in "Garage" gives
		// "Garage/top".
		Assert.Equal ("screen: Garage/top", ga.LastHit);
		GameObject second = new GameObject ("GA2");
		second.AddComponent<GoogleAnalyticsV4> ();
		second.AddComponent<GoogleAnalyticsTracker> ();
		// Unity's overloaded == makes a destroyed object compare equal to null; the duplicate's
		// GameObject is gone.
		Assert.True (second == null);
		Assert.Same (ga, GoogleAnalyticsTracker.Analytics);
		Object.Destroy (go);
		EngineHost.Step ();
		GoogleAnalyticsTracker.LogScreen ("late");
		// The reference to ga still reads its last hit, which is unchanged because no tracker is
		// left to forward "late".
		Assert.Equal ("screen: Garage/top", ga.LastHit);
	}

	// Products load at Init and again on request; purchases answer unpaid unless the store itself answers paid.
	// The only test that calls Init (the helper keeps isInit for the whole run).
	[Fact]
	public void InAppPurchase () {
		List<InAppPurchaseProductInfo> loaded = null;
		int loads = 0;
		InAppPurchaseResult bought = null;
		InAppPurchaseHelper.OnProductsLoaded += l => { loaded = l; loads++; };
		InAppPurchaseHelper.OnProductPurchased += r => bought = r;
		InAppPurchaseHelper.LoadProducts ();
		InAppPurchaseHelper.Buy (InAppPurchaseConfig.GoldTier2);
		Assert.False (AndroidInAppPurchaseManager.HasInstance);
		// Before Init, LoadProducts and Buy are dropped: no store manager instance is made and
		// neither event fires.
		Assert.True (loads == 0 && bought == null);
		InAppPurchaseHelper.Init ();
		// Init loads the products and raises the event with the SKUs in SKUList order.
		Assert.Equal (InAppPurchaseConfig.SKUList, loaded.Select (p => p.sku));
		InAppPurchaseHelper.LoadProducts ();
		// Two loads: one from Init, one from the explicit request.
		Assert.Equal (2, loads);
		InAppPurchaseHelper.Buy (InAppPurchaseConfig.GoldTier5);
		Assert.Equal (InAppPurchaseConfig.GoldTier5, bought.sku);
		// Buy alone reports the SKU but not a success.
		Assert.False (bought.isSuccess);
		GooglePurchaseTemplate paid = new GooglePurchaseTemplate { SKU = InAppPurchaseConfig.GoldTier10, signature = "sig", orderId = "order" };
		// Calling the store callback directly with RESPONSE_OK produces a paid result carrying the
		// purchase's signature as receipt and its orderId as transaction id.
		AndroidInAppPurchaseManager.ActionProductPurchased (new BillingResult (BillingResult.RESPONSE_OK, "paid", paid));
		Assert.True (bought.isSuccess);
		Assert.Equal (new[] { paid.SKU, "sig", "order" }, new[] { bought.sku, bought.receipt, bought.transactionId });
		Assert.Equal (36, InAppPurchaseConfig.FindProductGoldBySKU (InAppPurchaseConfig.SpecialSKU).amount);
		// SpecialSKU resolves to a product but is kept out of the list that is loaded; an unknown
		// SKU gives null.
		Assert.DoesNotContain (InAppPurchaseConfig.SpecialSKU, InAppPurchaseConfig.SKUList);
		Assert.Null (InAppPurchaseConfig.FindProductGoldBySKU ("none"));
	}

	// Shown on a fresh install; never again once RATED; REMIND waits a day. Yes saves RATED and opens the rate page.
	[Fact]
	public void RateUsPrompt () {
		new GameObject ("Canvas").AddComponent<Canvas> ();
		GameObject prefab = new GameObject ("AlertBgPanel");
		Image image = prefab.AddComponent<Image> ();
		UIAlertPanel panel = prefab.AddComponent<UIAlertPanel> ();
		panel.bodyText = Child (prefab.transform, "Body").AddComponent<Text> ();
		panel.yesButton = Child (prefab.transform, "Yes").AddComponent<Button> ();
		panel.noButton = Child (prefab.transform, "No").AddComponent<Button> ();
		panel.cancelButton = Child (prefab.transform, "Cancel").AddComponent<Button> ();
		// The panel is marked as a prefab, so the manager shows copies of it; its reference is the
		// root's Image.
		EngineHost.MarkPrefab (prefab);
		new GameObject ("UIAlertManager").AddComponent<UIAlertManager> ().alertPanelPrefab = image;
		EngineHost.Step ();
		RateUsStatus? rated = null;
		RateUsHelper.OnRated += s => rated = s;
		// Ticks for one day and one minute ago, e.g. now minus 864,000,000,000 minus 600,000,000
		// ticks, just past the one-day REMIND wait.
		string dayAgo = (DateTime.UtcNow.Ticks - TimeSpan.TicksPerDay - TimeSpan.TicksPerMinute).ToString ();
		Assert.True (RateUsHelper.CanShow ());
		RateUsHelper.Show ();
		// Show makes a new panel from the prefab, so that copy is looked up rather than reusing
		// the prefab's component.
		panel = Object.FindObjectOfType<UIAlertPanel> ();
		Assert.StartsWith (LocalizationHelper.__ ("RATE_TITLE"), panel.bodyText.text);
		// Application.OpenURL writes to the console here, so capturing the log shows the market
		// page opened for the bundle id.
		Assert.Contains ("OpenURL: market://details?id=" + CurrentBundleVersion.bundleIdentifier, Log (panel.OnClickedYes));
		Assert.Equal (RateUsStatus.RATED, rated);
		PlayerPrefs.SetString ("rateusstatus_time", dayAgo);
		// Even with a day-old time, RATED keeps the prompt hidden: the status decides before the
		// time does.
		Assert.False (RateUsHelper.CanShow ());
		EngineHost.Step ();
		RateUsHelper.Show ();
		Object.FindObjectOfType<UIAlertPanel> ().OnClickedNo ();
		// No saves REMIND with the current time, so CanShow stays false until that time is a day
		// old.
		Assert.Equal (RateUsStatus.REMIND, rated);
		Assert.False (RateUsHelper.CanShow ());
		PlayerPrefs.SetString ("rateusstatus_time", dayAgo);
		// Backdating the saved time past one day makes a REMIND prompt showable again.
		Assert.True (RateUsHelper.CanShow ());
	}

	// Only a positive third number is a maintenance version; text that is no version throws.
	[Fact]
	public void MaintenanceVersion () {
		Assert.True (VersionUtil.IsMaintananceVersion ("1.2.3"));
		Assert.False (VersionUtil.IsMaintananceVersion ("1.2"));
		Assert.False (VersionUtil.IsMaintananceVersion ("1.2.0"));
		// Text that does not parse as numbers throws rather than returning false.
		Assert.ThrowsAny<Exception> (() => VersionUtil.IsMaintananceVersion ("one.two"));
	}

	// Each entry of a zip comes back by name with its bytes.
	[Fact]
	public void Unzip () {
		Dictionary<string, byte[]> files = new Dictionary<string, byte[]> {
			{ "a.txt", Encoding.UTF8.GetBytes ("hello") },
			{ "data/b.bin", Enumerable.Range (0, 10000).Select (i => (byte)(i * 7)).ToArray () },
		};
		MemoryStream zip = new MemoryStream ();
		// leaveOpen true keeps the MemoryStream usable after disposal, which writes the archive's
		// central directory; ToArray then sees a complete zip.
		using (ZipArchive archive = new ZipArchive (zip, ZipArchiveMode.Create, true)) {
			foreach (var f in files) {
				using (Stream s = archive.CreateEntry (f.Key).Open ()) s.Write (f.Value);
			}
		}
		// xUnit compares the dictionaries by keys and by byte contents.
		Assert.Equal (files, ZipUtil.UnzipFromBytes (zip.ToArray ()));
	}

	// OpenUrl makes and sizes the view once and loads the page; the panel's buttons drive it; CLOSE hides it.
	[Fact]
	public void WebView () {
		GameObject canvas = new GameObject ("Canvas");
		RectTransform canvasRect = canvas.AddComponent<RectTransform> ();
		// Canvas 1000 high with a 100-high bar: the bar takes a tenth of the height.
		canvasRect.sizeDelta = new Vector2 (800, 1000);
		canvas.AddComponent<Canvas> ();
		UIWebviewPanel panel = new GameObject ("UIWebviewPanel").AddComponent<UIWebviewPanel> ();
		panel.bar = Child (panel.transform, "Bar").AddComponent<RectTransform> ();
		panel.bar.sizeDelta = new Vector2 (800, 100);
		WebviewManager manager = WebviewManager.Instance;
		EngineHost.Step ();
		int opened = 0, closed = 0;
		WebviewManager.OnOpened += () => opened++;
		WebviewManager.OnClosed += () => closed++;
		panel.OnClickReload ();
		panel.OnClickClose ();
		// The buttons do nothing before a view exists: the panel stays active and no close is
		// raised.
		Assert.True (panel.gameObject.activeSelf && closed == 0);
		manager.OpenUrl ("http://127.0.0.1/a");
		// The canvas is resized between the two opens, so the margin shows whether sizing is
		// redone.
		canvasRect.sizeDelta = new Vector2 (800, 500);
		manager.OpenUrl ("http://127.0.0.1/b");
		// The second OpenUrl reuses the one WebViewObject.
		WebViewObject view = Assert.Single (Object.FindObjectsOfType<WebViewObject> ());
		Assert.Same (canvas.transform, panel.transform.parent);
		// Sized once, at the first open: 100 of the canvas's 1000 is a tenth, scaled to
		// Screen.height; the 500 after resizing is ignored.
		Assert.Equal (Screen.height / 10, view.MarginBottom);
		// opened counts both OpenUrl calls, including the one on an already open view.
		Assert.True (view.Visible && manager.IsOpened && opened == 2);
		Assert.Equal ("http://127.0.0.1/b", view.Url);
		panel.OnClickBack ();
		Assert.Equal ("history.back();", view.LastJS);
		panel.OnClickForward ();
		Assert.Equal ("history.forward();", view.LastJS);
		panel.OnClickReload ();
		Assert.Equal ("location.reload();", view.LastJS);
		panel.OnClickClose ();
		// CLOSE deactivates the panel, hides the view and clears IsOpened, raising OnClosed once.
		Assert.False (panel.gameObject.activeSelf || view.Visible || manager.IsOpened);
		Assert.Equal (1, closed);
	}
}
