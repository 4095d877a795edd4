/*
 * Decides when to prompt the player for a store rating and keeps the answer in PlayerPrefs.
 * SaveRateUsStatus stores the status with the app version and the current UTC tick count. CanShow
 * reads those back and allows the prompt after a version change, or a day after a "later" answer.
 * Show's two buttons save the chosen status and then raise OnRated.
 */
using UnityEngine;
using System;

public enum RateUsStatus
{
    NONE,
    REMIND,
    RATED
}

public class RateUsHelper
{
    // 保存用
    const string RateUsStatusKey = "rateusstatus";
    const string RateUsStatusVersionKey = "rateusstatus_version";
    const string RateUsStatusTimeKey = "rateusstatus_time";

    /// <summary>
    /// Starts as an empty delegate so Show's buttons can invoke it when nothing has subscribed.
    /// </summary>
    public static Action<RateUsStatus> OnRated = delegate {};

    // 保存
    public static void SaveRateUsStatus(RateUsStatus status)
    {
        PlayerPrefs.SetInt(RateUsStatusKey, (int)status);

        // 最終時間保存
        string bundleVersion = GetCurrentBundleVersion();
        PlayerPrefs.SetString(RateUsStatusVersionKey, bundleVersion);

        // PlayerPrefs has no long setter, so the tick count is stored as a string and parsed back
        // in CanShow.
        long systemTime = System.DateTime.UtcNow.Ticks;
        PlayerPrefs.SetString(RateUsStatusTimeKey, systemTime.ToString());
        PlayerPrefs.Save();
    }

    // 読み込み
    public static RateUsStatus LoadRateUsStatus()
    {
        // With nothing saved the status reads as REMIND.
        return (RateUsStatus)PlayerPrefs.GetInt(RateUsStatusKey, (int)RateUsStatus.REMIND);
    }

    // レート状態を保存バージョンで読み込み
    public static string LoadRateUsVersion()
    {
        return PlayerPrefs.GetString(RateUsStatusVersionKey, "0");
    }

    // 最終時間を読み込み
    public static string LoadRateUsLastTime()
    {
        return PlayerPrefs.GetString(RateUsStatusTimeKey, "0");
    }

    // 表示する条件を満たしているか
    public static bool CanShow()
    {
        string bundleVersion = GetCurrentBundleVersion();
        string lastRatedBundleVersion = PlayerPrefs.GetString(RateUsStatusVersionKey, "0");
        long systemTime = System.DateTime.UtcNow.Ticks;
        string lastRatedTimeString = PlayerPrefs.GetString(RateUsStatusTimeKey, "0");
        // An unsaved time reads as "0" and parses to 0.
        long lastRatedTime = System.Int64.Parse(lastRatedTimeString);
        RateUsStatus status = LoadRateUsStatus();

        // A first run compares the current version with "0", so it shows unless the version itself
        // is "0". After an update even a RATED player is asked again.
        if (bundleVersion != lastRatedBundleVersion) return true;
        Debug.Log("version:" + lastRatedBundleVersion + ":" + bundleVersion);
        // RATED within the same version falls through to false. Example: "later" saved at tick T
        // and checked at T plus 25 hours gives a difference above TicksPerDay, so true.
        if (status == RateUsStatus.REMIND)
        {
            // 1日
            long reminderWaitingTime = TimeSpan.TicksPerDay;
            if (systemTime - lastRatedTime > reminderWaitingTime) return true;
            Debug.Log("time:" + (systemTime-lastRatedTime));
        }
        return false;
    }

    // 表示する
    public static void Show()
    {
        // 表示
        string title = LocalizationHelper.__("RATE_TITLE");
        string body = LocalizationHelper.__("RATE_BODY");

        MonoSingleton<UIAlertManager>.Instance.Create(
                 title + "\n" + body,
                 () => { // 評価する
                     // The status is saved before OnRated fires, so listeners calling
                     // LoadRateUsStatus see the new answer.
                     SaveRateUsStatus(RateUsStatus.RATED);
                     OpenReview();
                     OnRated(RateUsStatus.RATED);
                 },
                 () => { // 後で
                     // Saving REMIND also resets the stored time, restarting the one-day wait.
                     SaveRateUsStatus(RateUsStatus.REMIND);
                     OnRated(RateUsStatus.REMIND);
                 }
        );
    }

    // ★ 指定のURLをブラウザで開く
    public static void OpenReview()
    {
        // bundle識別子取得
        string bundleIdentifier = CurrentBundleVersion.bundleIdentifier;
        string url = "market://details?id=" + bundleIdentifier;

        // ブラウザで開く
        AN_PoupsProxy.OpenAppRatePage(url);
    }

    // 現在のバージョン文字列を取得
    static string GetCurrentBundleVersion()
    {
        // Used when CurrentBundleVersion.version is null or empty.
        string bundleVersion = "1.0";
        if (!string.IsNullOrEmpty(CurrentBundleVersion.version))
        {
            bundleVersion = CurrentBundleVersion.version;
        }

        return bundleVersion;
    }

}
