// The build's version and bundle identifier.

public static class CurrentBundleVersion {
	public const string version = "1.0.0";
	public const string bundleIdentifier = "com.example.game";
}
