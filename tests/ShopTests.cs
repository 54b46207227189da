/*
 * Drives the shop and game-over flows end to end against a fake server and fake ad and purchase
 * services. Most tests first call LogIn, which starts the server from a comma-separated member
 * record. The third field of that record is the coin count and the fifth is the owned-item list.
 * Each test then checks the scene's text, its panels and PlayerPrefs, and for purchases it also
 * checks the server's stored user and item rows.
 */
using EasyMobile;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Reads the label under the object named "Item" plus the number. The tests expect "OK" for an
    /// owned item and "AD" for one locked behind an ad.
    /// </summary>
    static string ItemText(int item) => Find("Item" + item).transform.Find("ItemTxt").GetComponent<UnityEngine.UI.Text>().text;

    // 회원 파일로 서버 시작, 저장된 아이디로 로그인 -> Main
    void LogIn(string member)
    {
        StartServer(member);
        // Only the id before the first comma is saved, so Launch can log in with it.
        PlayerPrefs.SetString("UserId", member.Split(',')[0]);
        Launch();
        Assert.Equal("Main", Engine.sceneName);
    }

    [Fact]
    public void ContinueByRewardedAdKeepsScoreAndNextGameOverShowsNoAdsPanel()
    {
        LogIn("ace,AN,80,0,0,KR");
        Host.Play("StartGame");
        Host.Play("tap");
        Host.Play("hit basket");
        // One basket scores before the bad hit, so the expected score after continuing is "1".
        Host.Play("hit basket_Bad");
        Assert.True(Shown("gameOverPanel"));
        Host.Play("RewardsGame");
        Assert.Equal("Main", Engine.sceneName);
        Assert.False(Shown("gameOverPanel"));
        Assert.Equal("1", TextOf("scoreText"));
        Assert.Equal(1, PlayerPrefs.GetInt("UserSeeAds"));

        Host.Play("StartGame");
        Host.Play("tap");
        Host.Play("hit basket_Bad");
        // Having already continued once by ad, the second game over offers no ad and resets
        // UserSeeAds.
        Assert.True(Shown("gameOverPanelNoAds"));
        Assert.False(Shown("gameOverPanel"));
        Assert.Equal(0, PlayerPrefs.GetInt("UserSeeAds"));
    }

    [Fact]
    public void NoAdsPurchaseIsSavedOnlyWhenPaid()
    {
        LoadScene("Main");
        Host.Play("Purchase");
        // A default of -1 tells an unset key apart from a saved 0.
        Assert.Equal(-1, PlayerPrefs.GetInt("UserNoAdsPurchase", -1));
        InAppPurchasing.AnswerPaidForTest(true);
        try
        {
            Host.Play("Purchase");
        }
        finally
        {
            // Resets the paid answer even if Purchase throws, so later tests see unpaid purchases
            // again.
            InAppPurchasing.AnswerPaidForTest(false);
        }
        Assert.Equal(1, PlayerPrefs.GetInt("UserNoAdsPurchase"));
    }

    [Fact]
    public void ShopOpensFromMainWithCoinsOwnedItemsAndChosenItemThenReturns()
    {
        LogIn("ace,AN,30,0,0|3,KR");
        PlayerPrefs.SetInt("UserNowItem", 3);
        Host.Play("goShopping");
        Assert.Equal("Shopping", Engine.sceneName);
        Assert.Equal("coin : 30", TextOf("userCoinTxt"));
        Assert.Equal("OK", ItemText(3));
        Assert.Equal("AD", ItemText(1));
        Assert.True(Shown("Item3Img"));

        Host.Play("SelectItem0");
        // Item 0 is in every record's item list, so it can be chosen without buying.
        Assert.True(Shown("Item0Img"));
        Assert.False(Shown("Item3Img"));
        Assert.Equal(0, PlayerPrefs.GetInt("UserNowItem"));
        Host.Play("reTurnToGame");
        Assert.Equal("Main", Engine.sceneName);
    }

    [Fact]
    public void ShopWithServerDownShowsNetworkError()
    {
        StopServer();
        LoadScene("Shopping");
        Assert.True(Shown("networkErrorPanel"));
    }

    [Theory]
    [InlineData(250, true)]
    [InlineData(50, false)]
    public void BuyingItemThreeCostsHundredCoinsWhenEnough(int coins, bool bought)
    {
        LogIn("ace,AN," + coins + ",0,0,KR");
        LoadScene("Shopping");
        Host.Play("SelectItem3");
        // With 250 coins the buy leaves 150, the server row becomes "ace,150,0,AN" and the item
        // list becomes "0|3". With 50 coins nothing changes and the list stays "0".
        int left = bought ? coins - 100 : coins;
        Assert.Equal("coin : " + left, TextOf("userCoinTxt"));
        Assert.Equal(left, PlayerPrefs.GetInt("UserCoin"));
        Assert.Equal("ace," + left + ",0,AN", Server(s => s.MATHDUNK_selectUserInfo("ace", "")));
        Assert.Equal(bought ? "0|3" : "0", Server(s => s.MATHDUNK_selectUserItemInfo("ace")));
        Assert.Equal(bought, ItemText(3) == "OK");
        Assert.Equal(bought, Shown("Item3Img"));
    }

    [Fact]
    public void BuyingWithServerDownShowsNetworkErrorAndKeepsCoins()
    {
        LogIn("ace,AN,250,0,0,KR");
        LoadScene("Shopping");
        // The server stops only after the shop has loaded, so only the buy call fails.
        StopServer();
        Host.Play("SelectItem3");
        Assert.True(Shown("networkErrorPanel"));
        Assert.Equal(250, PlayerPrefs.GetInt("UserCoin"));
        Assert.False(Shown("Item3Img"));
    }

    [Fact]
    public void RewardedAdUnlocksItemSixAndLockedItemWithNoAdReadyLoadsOne()
    {
        LogIn("ace,AN,80,0,0,KR");
        LoadScene("Shopping");
        Host.Play("SelectItem6");
        Assert.Equal("OK", ItemText(6));
        Assert.Equal("0|6", Server(s => s.MATHDUNK_selectUserItemInfo("ace")));
        Assert.Equal(6, PlayerPrefs.GetInt("UserNowItem"));
        Assert.True(Shown("Item6Img"));

        // With no rewarded ad ready, selecting a locked item loads an ad instead of unlocking it,
        // so item 7 still reads "AD".
        Assert.False(Advertising.IsRewardedAdReady());
        Host.Play("SelectItem7");
        Assert.True(Advertising.IsRewardedAdReady());
        Assert.Equal("AD", ItemText(7));
    }
}
