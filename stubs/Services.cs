// Stand-in for the ad networks (banner, interstitial, video ads) and the leaderboard service that
// AllInOne calls; not those SDKs. Each call only logs what it was asked.
using UnityEngine;

namespace Services
{
    public static class AdNetwork
    {
        public static void InitVideoAds(string gameId) => Debug.Log("Ads: video ads init " + gameId);
        public static void LoadBanner(string adUnitId) => Debug.Log("Ads: banner load " + adUnitId);
        public static void LoadInterstitial(string adUnitId) => Debug.Log("Ads: interstitial load " + adUnitId);
        public static void ShowBanner(bool show) => Debug.Log(show ? "Ads: banner shown" : "Ads: banner hidden");
        public static void ShowInterstitial() => Debug.Log("Ads: interstitial shown");
    }

    public static class Leaderboards
    {
        public static void SignIn() => Debug.Log("Leaderboard: sign-in");
        public static void ReportScore(long score, string boardId) => Debug.Log("Leaderboard: report " + score + " to " + boardId);
        public static void ShowUI() => Debug.Log("Leaderboard: UI shown");
    }
}
