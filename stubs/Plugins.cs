// Stand-ins for the ad (AdMob), billing (Google IAB), leaderboard (GameCircle, Heyzap) and offer-wall (SponsorPay)
// plug-ins, which are not rebuilt: each member only prints what it was asked. Nothing here answers "paid".
using UnityEngine;

public enum AdMobAndroidAd { smartBanner }

public enum AdMobAdPlacement { BottomCenter }

public static class AdMobAndroid
{
    public static void init(string id) { Debug.Log("AdMob init: " + id); }
    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement) { Debug.Log("AdMob banner: " + type + " at " + placement); }
    public static void hideBanner(bool hide) { Debug.Log("AdMob hide banner: " + hide); }
}

public static class GoogleIAB
{
    public static void init(string key) { Debug.Log("Google billing init: " + key); }
    public static void unbindService() { Debug.Log("Google billing unbound"); }
}

public static class GameCircle
{
    public static void submitScore(string id, long score) { Debug.Log("GameCircle score: " + id + " " + score); }
    public static void showLeaderboardsOverlay() { Debug.Log("GameCircle leaderboards"); }
}

public static class HeyzapLib
{
    public static void submitScore(string score, string label, string id) { Debug.Log("Heyzap score: " + id + " " + score + " " + label); }
    public static void showLeaderboards() { Debug.Log("Heyzap leaderboards"); }
}

public class SponsorPayPluginMonoBehaviour
{
    public static readonly SponsorPayPluginMonoBehaviour PluginInstance = new SponsorPayPluginMonoBehaviour();
    public void Start(string appId, string userId, string token) { Debug.Log("SponsorPay start: " + appId + " " + userId + " " + token); }
    public void LaunchOfferWall(string vc) { Debug.Log("SponsorPay offer wall: " + vc); }
}
