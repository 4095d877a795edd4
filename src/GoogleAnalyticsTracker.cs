/*
 * Keeps one persistent GoogleAnalyticsV4 component that static helpers can reach. The first
 * tracker to wake stores itself and its sibling component, stamps the component with the current
 * bundle version and identifier, and survives scene loads; later copies destroy themselves. Every
 * helper returns without logging until that setup has happened.
 */
using UnityEngine;

public class GoogleAnalyticsTracker : MonoBehaviour {
    static GoogleAnalyticsTracker instance;
    static GoogleAnalyticsV4 ga = null;

    public static GoogleAnalyticsV4 Analytics{
        get{
            return ga;
        }
    }

    void Awake() {

        if( null == instance )
        {
            instance = this;
            ga = GetComponent<GoogleAnalyticsV4>();
            ga.bundleVersion = CurrentBundleVersion.version;
            ga.bundleIdentifier = CurrentBundleVersion.bundleIdentifier;
            DontDestroyOnLoad (this);
        } else {
            // DestroyImmediate removes the duplicate's GameObject at once, so its components never
            // reach Start.
            DestroyImmediate(gameObject);
        }
    }

	void Start () {
	
	}
	
	void Update () {
	
	}

    public static void TrackAppviewByLevelName( string label = "" )
    {
        if (instance == null || ga == null)
            return;
        // The screen name is the loaded level name with the label appended: level "Garage" with
        // label "_Shop" logs "Garage_Shop".
        LogScreen(Application.loadedLevelName + label );
    }

    public static void LogScreen( string title )
    {
        if (instance == null || ga == null)
            return;
        ga.LogScreen( title );
    }

    public static void TrackOpenUrl( string url )
    {
        // Logged as a screen view titled "OpenUrl:" followed by the URL.
        string urlTestTitle = "OpenUrl:" + url;
        GoogleAnalyticsTracker.LogScreen( urlTestTitle );
    }

    public static void LogItem(string transID, string name, string sku, string category, double price, long quantity, string currencyCode)
    {
        if (instance == null || ga == null)
            return;
        ga.LogItem(transID, name, sku, category, price, quantity, currencyCode);
    }

    public static void LogEvent(string eventCategory, string eventAction, string eventLabel = "", long value = 0)
    {
        if (instance == null || ga == null)
            return;
        ga.LogEvent(eventCategory, eventAction, eventLabel, value);
    }
}
