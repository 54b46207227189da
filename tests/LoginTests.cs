/*
 * Tests of the Login scene: each ID check's refusal message, a taken ID, sign-up's effect on saved
 * preferences and on the server, alerts when the server is down, the launch path for a returning
 * player with a saved ID, and messages that follow the system culture. Each test drives the scene
 * through Host with typed IDs and button method names, then reads texts, shown objects and
 * PlayerPrefs.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class LoginTests : GameTest
{
    /// <summary>
    /// This checks that a refusal leaves the scene on Login and saves no UserId, then returns the
    /// alert text for the caller to compare.
    /// </summary>
    string Refused(string id)
    {
        Host.Play("type " + id);
        Host.Play("OnClickJoinMain");
        Assert.Equal("Login", Engine.sceneName);
        Assert.Equal("", PlayerPrefs.GetString("UserId"));
        return TextOf("alertTxt");
    }

    [Fact]
    public void EachIdCheckRefusesWithItsMessage()
    {
        Launch();
        // A 21-letter ID, a 2-letter ID and one with a symbol each fail a different check, and
        // each must give that check's own localized message.
        Assert.Equal(LangGM.instance.GetLang7(), Refused(new string('a', 21)));
        Assert.Equal(LangGM.instance.GetLang8(), Refused("ab"));
        Assert.Equal(LangGM.instance.GetLang9(), Refused("ab!c"));
        Assert.Equal("Please Input English & Number ", Refused("플레이어"));
        // 금칙어는 모두 한글이라 영문, 숫자 검사에서 먼저 걸림
        Assert.True(LangGM.instance.wordchk("청산가리"));
        Assert.Equal("Please Input English & Number ", Refused("청산가리"));
    }

    [Fact]
    public void TakenIdIsRefusedAsDuplicate()
    {
        // The member line follows the server file's fields: id,os,coins,best,items,country.
        StartServer("amy,AN,80,3,0,KR");
        Launch();
        Host.Play("type amy");
        Host.Play("OnClickJoinMain");
        Assert.Equal("Duplicate ID.", TextOf("alertTxt"));
        Assert.Equal("Login", Engine.sceneName);
        // 남의 아이디로 다시 로그인하지 않음
        Launch();
        Assert.Equal("Login", Engine.sceneName);
        Assert.True(Shown("loginAlert"));
    }

    [Fact]
    public void SignUpGives80CoinsAndBestZeroThenLoadsMainAfterWait()
    {
        Launch();
        // Command runs no frames, so the preferences are already set while the scene is still
        // Login; only RunUntilIdle lets the wait end and Main load.
        Host.Command("type newbie");
        Host.Command("OnClickJoinMain");
        Assert.Equal(80, PlayerPrefs.GetInt("UserCoin"));
        Assert.Equal(0, PlayerPrefs.GetInt("UserMaxScore"));
        Assert.Equal("Login", Engine.sceneName);
        Engine.RunUntilIdle();
        Assert.Equal("Main", Engine.sceneName);
        // The answer is id,coins,best,os: 80 coins, best 0 and the OS value the client sent at
        // sign-up.
        Assert.Equal("newbie,80,0,AN", Server(s => s.MATHDUNK_selectUserInfo("newbie", "")));
    }

    [Fact]
    public void SignUpWithServerDownShowsNetworkAlert()
    {
        Launch();
        // The server is stopped after launch, so the join request is the call that fails.
        StopServer();
        Host.Play("type newbie");
        Host.Play("OnClickJoinMain");
        Assert.True(Shown("NetWorkAlert"));
        Assert.Equal("Login", Engine.sceneName);
        // 다음 실행은 가입 화면부터
        StartServer();
        Launch();
        Assert.True(Shown("loginAlert"));
    }

    [Fact]
    public void ReturningLaunchTakesCoinsAndBestFromServer()
    {
        StartServer("amy,AN,120,9,0,KR");
        // A saved UserId sends the launch down the returning-player path.
        PlayerPrefs.SetString("UserId", "amy");
        Launch();
        Assert.Equal("Main", Engine.sceneName);
        Assert.Equal(120, PlayerPrefs.GetInt("UserCoin"));
        Assert.Equal("BEST SCORE: 9", TextOf("bestScoreText"));
    }

    [Fact]
    public void ReturningLaunchWithServerDownAlertsThenRetryGoesOn()
    {
        PlayerPrefs.SetString("UserId", "amy");
        StopServer();
        Launch();
        Assert.True(Shown("NetWorkAlert"));
        Assert.False(Shown("loginAlert"));
        StartServer("amy,AN,120,9,0,KR");
        // The retry button, pressed once the server is back, must carry on to Main with the
        // server's best score.
        Host.Play("OnClickReStartBtn");
        Assert.Equal("Main", Engine.sceneName);
        Assert.Equal(9, PlayerPrefs.GetInt("UserMaxScore"));
    }

    [Theory]
    [InlineData("ko-KR", "아이디는 3자 이상으로 입력해주세요.")]
    [InlineData("en-US", "Please enter an ID with more than 3 characters.")]
    public void MessagesFollowSystemLanguage(string culture, string message)
    {
        // CurrentCulture is process-wide, so it is restored in finally even when an assertion
        // fails.
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try
        {
            Launch();
            Assert.Equal(message, Refused("ab"));
        }
        finally
        {
            CultureInfo.CurrentCulture = before;
        }
    }
}
