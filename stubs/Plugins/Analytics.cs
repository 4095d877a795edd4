// Stand-in for the Google Analytics v4 plug-in: each hit is logged as one line.
using UnityEngine;

public class GoogleAnalyticsV4 : MonoBehaviour {
	public string bundleVersion;
	public string bundleIdentifier;

	// The line logged for the last hit.
	public string LastHit { get; private set; }

	public void LogScreen(string title) {
		Hit("screen: " + title);
	}

	public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value) {
		Hit("event: " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
	}

	public void LogItem(string transId, string name, string sku, string category, double price, long quantity, string currencyCode) {
		Hit("item: " + transId + "/" + name + "/" + sku + "/" + category + "/" + price + "/" + quantity + "/" + currencyCode);
	}

	void Hit(string line) {
		LastHit = line;
		Debug.Log("GoogleAnalyticsV4 " + line);
	}
}
