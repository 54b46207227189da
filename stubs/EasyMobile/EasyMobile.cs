// Stand-in for the EasyMobile plug-in's ads and in-app purchases. Not EasyMobile: no ad network or store.
// Loading an ad makes it ready; showing a ready rewarded ad completes it at once and raises RewardedAdCompleted;
// interstitials and the banner are printed as shown. Purchase always answers unpaid (PurchaseFailed), unless
// a test's own call to AnswerPaidForTest says otherwise.
using System;

namespace EasyMobile
{
    public static class Advertising
    {
        static bool interstitialReady, rewardedReady;

        public static event Action RewardedAdCompleted;

        public static void ShowBannerAd() => Console.WriteLine("[ad] banner shown");

        public static void LoadInterstitialAd() => interstitialReady = true;
        public static bool IsInterstitialAdReady() => interstitialReady;

        public static void ShowInterstitialAd()
        {
            if (!interstitialReady) return;
            interstitialReady = false;
            Console.WriteLine("[ad] interstitial shown");
        }

        public static void LoadRewardedAd() => rewardedReady = true;
        public static bool IsRewardedAdReady() => rewardedReady;

        public static void ShowRewardedAd()
        {
            if (!rewardedReady) return;
            rewardedReady = false;
            Console.WriteLine("[ad] rewarded ad watched");
            RewardedAdCompleted?.Invoke();
        }
    }

    public class IAPProduct
    {
        public string Name;
    }

    public static class InAppPurchasing
    {
        static bool answerPaid;

        public static event Action<IAPProduct> PurchaseCompleted, PurchaseFailed;

        // 테스트에서만 호출
        public static void AnswerPaidForTest(bool paid) => answerPaid = paid;

        public static void Purchase(string productName)
        {
            var product = new IAPProduct { Name = productName };
            Console.WriteLine("[store] " + productName + (answerPaid ? ": paid" : ": not paid"));
            if (answerPaid) PurchaseCompleted?.Invoke(product);
            else PurchaseFailed?.Invoke(product);
        }
    }
}

namespace EasyMobile.Demo.BannerSection
{
    public class DefaulBannerUI
    {
        public void ShowBanner() => Advertising.ShowBannerAd();
    }
}
