/*
 * Checks the first screens: the login scene's banner ad and its delayed login and privacy panels,
 * saving consent, and the main menu's ball, scores and pause controls.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstLaunchShowsBannerThenLoginAndPrivacyPanelsAfterWait()
    {
        // Registers and loads the scene directly instead of calling Launch, so the panels can be
        // checked before the pending work runs.
        Scenes.Register();
        Engine.Load("Login");
        Assert.Contains("[ad] banner shown", output.ToString());
        Assert.False(Shown("loginAlert"));
        Engine.RunUntilIdle();
        Assert.True(Shown("loginAlert"));
        Assert.True(Shown("UserAgreePanel"));
        Assert.Equal(LangGM.instance.GetLang14(), TextOf("GameAgreePanelTxt"));
    }

    [Fact]
    public void PrivacyPanelOpensPageAndAgreeHidesItAndSavesConsent()
    {
        Launch();
        Host.Play("GoToAgreeBtnURL");
        // The agree-page button writes "[open] " plus the GetLang11 text to the output.
        Assert.Contains("[open] " + LangGM.instance.GetLang11(), output.ToString());
        Host.Play("GoToAgreeBtn");
        Assert.False(Shown("UserAgreePanel"));
        Assert.Equal(1, PlayerPrefs.GetInt("UserAgreeInt"));
    }

    [Fact]
    public void MainShowsChosenBallAndScoresThenStartPauseResume()
    {
        PlayerPrefs.SetInt("UserNowItem", 4);
        PlayerPrefs.SetInt("UserMaxScore", 7);
        LoadScene("Main");
        Assert.True(Shown("Item4Ball"));
        Assert.False(Shown("Item0Ball"));
        Assert.Equal("0", TextOf("scoreText"));
        Assert.Equal("BEST SCORE: 7", TextOf("bestScoreText"));

        Host.Play("StartGame");
        Assert.False(Shown("menuPanel"));
        Assert.True(Shown("gamePanel"));
        Host.Play("Pause");
        Assert.True(Shown("pausePanel"));
        // Pause stops game time by setting the time scale to 0, and Resume sets it back to 1.
        Assert.Equal(0, Time.timeScale);
        Host.Play("Resume");
        Assert.False(Shown("pausePanel"));
        Assert.Equal(1, Time.timeScale);
    }
}
