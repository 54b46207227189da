/*
 * Tests of play in the Main scene: a tap places the two baskets, sets a question and shoots the
 * ball; each score band asks its own question forms; a right basket scores and a wrong one or a
 * fall ends the game; game over shows ads, a network error or the ranking; and drawn lines get
 * their points and collider. Collisions are made with Host's "hit", and scores are seeded through
 * PlayerPrefs before loading Main.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests : GameTest
{
    /// <summary>
    /// This reads the number after the prefix on the one active object with that prefix under the
    /// named parent; "button_score_12" under "basket" gives 12. Single throws unless exactly one
    /// such object is active.
    /// </summary>
    static int Shown(string prefix, string parent) =>
        Engine.objects.Where(o => o.activeInHierarchy && o.name.StartsWith(prefix) && o.transform.parent.gameObject.name == parent)
            .Select(o => int.Parse(o.name.Substring(prefix.Length))).Single();

    static Vector3 At(string name) => Find(name).transform.position;

    // 가입 -> 게임 시작 -> 탭, 공이 날아가는 중
    void Play(string id = "ace")
    {
        // Sign-up is followed by StartGame and a tap, leaving the ball in the air with a question
        // on screen.
        SignUp(id);
        Host.Play("StartGame");
        Host.Play("tap");
    }

    [Fact]
    public void TapPlacesBasketsAsksQuestionAndShootsBallUnderWarning()
    {
        Play();
        Vector3 basket = At("basket"), bad = At("basket_Bad");
        Assert.InRange(Math.Abs(basket.x), 0.5f, 1.3f);
        Assert.InRange(Math.Abs(bad.x), 0.5f, 1.5f);
        Assert.True(basket.y >= -2.5f && basket.y <= -1f || basket.y >= 1f && basket.y <= 1.5f);
        // The wrong basket must not sit on the same side and the same upper or lower half as the
        // right one.
        Assert.False(Math.Sign(basket.x) == Math.Sign(bad.x) && basket.y > 0 == bad.y > 0);
        // The board sprite is enabled exactly when the basket is more than 1 unit from the centre.
        Assert.Equal(Math.Abs(basket.x) > 1, Find("board").GetComponent<SpriteRenderer>().enabled);

        int before = Shown("BeforeOperator_", "examPanel"), after = Shown("AfterOperator_", "examPanel");
        // A new player starts at score 0, where only + and - questions occur, so any other
        // operator text is treated as minus.
        int answer = TextOf("operatorTxt") == "+" ? before + after : before - after;
        Assert.Equal(answer, Shown("button_score_", "basket"));
        Assert.NotEqual(answer, Shown("button_score_", "basket_Bad"));

        Vector3 warning = At("warningObject"), ball = At("Item0Ball");
        Assert.Equal(-4.5f, warning.y);
        // The warning sits on the side opposite the basket: a basket at x ≤ 0 puts the warning at
        // x between 1 and 2, otherwise between -2 and -1.
        Assert.InRange(basket.x <= 0 ? warning.x : -warning.x, 1f, 2f);
        // The ball starts right under the warning, at y -6.
        Assert.Equal((warning.x, -6f), (ball.x, ball.y));
        Assert.True(Shown("Item0Ball"));
        Assert.Contains("[sound] sound/shot", output.ToString());
    }

    // 점수대마다 문제 형태: 연산자, 앞 수, 뒤 수, 오답 범위
    static readonly (string op, int a0, int a1, int b0, int b1, int w0, int w1)[]
        OneDigitPlus = { ("+", 0, 8, 0, 8, 0, 8) }, OneDigitMinus = { ("-", 0, 8, 0, 8, 0, 8) },
        TwoOnePlus = { ("+", 10, 18, 0, 8, 10, 27) }, TwoOneMinus = { ("-", 10, 18, 0, 8, 0, 9) },
        OneTwoPlus = { ("+", 0, 8, 10, 18, 0, 27) }, TwoTwoPlus = { ("+", 10, 18, 10, 18, 20, 37) },
        TwoTwoMinus = { ("-", 10, 18, 10, 18, 0, 8) }, BigPlus = { ("+", 20, 48, 20, 48, 40, 98) },
        BigMinus = { ("-", 10, 48, 10, 48, 0, 38) }, Times = { ("X", 2, 9, 2, 8, 0, 89) };

    /// <summary>
    /// Each row pairs a starting score with every question form that band must ask; 41 and 61
    /// expect the same forms.
    /// </summary>
    public static IEnumerable<object[]> Bands => new[]
    {
        new object[] { 0, OneDigitPlus.Concat(OneDigitMinus).ToArray() },
        new object[] { 21, TwoOnePlus.Concat(TwoOneMinus).ToArray() },
        new object[] { 41, OneTwoPlus.Concat(TwoOneMinus).ToArray() },
        new object[] { 61, OneTwoPlus.Concat(TwoOneMinus).ToArray() },
        new object[] { 81, TwoTwoPlus.Concat(TwoTwoMinus).ToArray() },
        new object[] { 101, BigPlus.Concat(BigMinus).Concat(Times).ToArray() },
    };

    [Theory]
    [MemberData(nameof(Bands))]
    public void EachScoreBandAsksItsQuestionForms(int score, (string op, int a0, int a1, int b0, int b1, int w0, int w1)[] forms)
    {
        PlayerPrefs.SetInt("UserSeeAds", 1);
        // The band follows the score saved under UserNowScore before Main loads.
        PlayerPrefs.SetInt("UserNowScore", score);
        LoadScene("Main");
        Host.Play("StartGame");
        GameManager game = GameManager.Instance;
        var seen = new HashSet<int>();
        for (int round = 0; round < 60; round++)
        {
            // Starting the coroutine directly makes a new question each loop without shooting; it
            // is read at once, with no frames run in between.
            game.StartCoroutine(game.ChangeWarningObjectPos());
            int a = Shown("BeforeOperator_", "examPanel"), b = Shown("AfterOperator_", "examPanel");
            int right = Shown("button_score_", "basket"), wrong = Shown("button_score_", "basket_Bad");
            string op = TextOf("operatorTxt");
            Assert.Equal(op == "+" ? a + b : op == "-" ? a - b : a * b, right);
            Assert.NotEqual(right, wrong);
            // The first form whose inclusive bounds fit is taken. At score 21, 12 - 3 = 9 with a
            // wrong answer of 5 fits TwoOneMinus (a 10–18, b 0–8, wrong 0–9), index 1.
            int form = Array.FindIndex(forms, f => f.op == op && a >= f.a0 && a <= f.a1 && b >= f.b0 && b <= f.b1 && wrong >= f.w0 && wrong <= f.w1);
            Assert.True(form >= 0, $"{a} {op} {b} = {right}, wrong {wrong} at score {score}");
            Assert.InRange(right, 0, 99);
            seen.Add(form);
        }
        // Sixty rounds must reach every form of the band at least once; a form never asked fails
        // here.
        Assert.Equal(forms.Length, seen.Count);
    }

    [Fact]
    public void RightBasketScoresOneThenTwoAfterMultipleOfFiveAndStartsNextRound()
    {
        Play();
        Host.Play("hit basket");
        Assert.Equal("1", TextOf("scoreText"));
        Assert.Equal("BEST SCORE: 1", TextOf("bestScoreText"));
        Assert.Equal(1, PlayerPrefs.GetInt("UserMaxScore"));
        Assert.True(Shown("Item0Ball"));
        // Split gives one more piece than there are matches, so 2 means two shots: the first tap
        // and the next round's shot after scoring.
        Assert.Equal(2, output.ToString().Split("[sound] sound/shot").Length - 1);

        PlayerPrefs.SetInt("UserSeeAds", 1);
        // From a score of 5, a right basket adds 2, giving 7. Command runs no frames, so the
        // double-point text is still visible until RunUntilIdle hides it.
        PlayerPrefs.SetInt("UserNowScore", 5);
        LoadScene("Main");
        Host.Play("StartGame");
        Host.Play("tap");
        Host.Command("hit basket");
        Assert.True(Shown("doublePointTxt"));
        Assert.Equal("7", TextOf("scoreText"));
        Engine.RunUntilIdle();
        Assert.False(Shown("doublePointTxt"));
    }

    [Fact]
    public void WrongBasketEndsGameSavesBestAndShowsRankingAroundPlayer()
    {
        // The other members have bests of 50 and 0, so ace, with a best of 1, ranks second between
        // them.
        StartServer("top,IP,80,50,0,US", "low,AN,80,0,0,DE");
        Play();
        Host.Play("hit basket");
        Host.Play("hit basket_Bad");
        Assert.True(Shown("gameOverPanel"));
        Assert.False(Shown("tapBtn"));
        Assert.False(Shown("rankingPanelClose"));
        Assert.Equal("ace,80,1,AN", Server(s => s.MATHDUNK_selectUserInfo("ace", "")));
        // The texts are padded: rank "1" plus two spaces, the ID left-aligned to seven characters,
        // the score right-aligned to six.
        Assert.Equal(("1  ", "top    ", "    50"), (TextOf("RankingUpRankTxt"), TextOf("RankingUpIDTxt"), TextOf("RankingUpScoreTxt")));
        Assert.Equal(("2  ", "ace    ", "     1"), (TextOf("RankingMyRankTxt"), TextOf("RankingMyIDTxt"), TextOf("RankingMyScoreTxt")));
        Assert.Equal(("3  ", "low    ", "     0"), (TextOf("RankingDownRankTxt"), TextOf("RankingDownIDTxt"), TextOf("RankingDownScoreTxt")));
        // The country field DE from the member file chooses the country sprite.
        Assert.Equal("country/DE", Find("RankingDownCountryImg").GetComponent<UnityEngine.UI.Image>().overrideSprite.name);
    }

    [Fact]
    public void FallEndsGameOnlyOnceBottomColliderIsBackOn()
    {
        SignUp("ace");
        Host.Play("StartGame");
        Host.Command("tap");
        // 1.2 seconds of game time is 24 frames, run without idling. A hit on the bottom in this
        // time must not end the game, and the ball stays in flight.
        for (int frame = 0; frame < 1.2f / Engine.frameTime; frame++) Engine.Frame();
        Host.Command("hit bottom");
        Assert.False(Shown("gameOverPanel"));
        Assert.True(Shown("Item0Ball"));
        Engine.RunUntilIdle();
        Host.Play("hit bottom");
        Assert.True(Shown("gameOverPanel"));
        Assert.True(Shown("rankingPanel"));
    }

    [Fact]
    public void GameOverShowsInterstitialWhenAdsTimeRunsOutOrNetworkErrorWhenServerDown()
    {
        Play();
        // An ads counter of 1 shows an interstitial at game over and becomes 2; the next game
        // over, with the server down, makes it 3.
        PlayerPrefs.SetInt("UserAdsTime", 1);
        Host.Play("hit basket_Bad");
        Assert.Contains("[ad] interstitial shown", output.ToString());
        Assert.Equal(2, PlayerPrefs.GetInt("UserAdsTime"));

        // The second player signs up before the server stops, because sign-up needs the server.
        Play("bob");
        StopServer();
        Host.Play("hit basket_Bad");
        Assert.True(Shown("networkErrorPanel"));
        Assert.Equal(3, PlayerPrefs.GetInt("UserAdsTime"));
    }

    [Fact]
    public void RankingFromMenuShowsNumberOneFormAndClosesBackToTap()
    {
        StartServer("low,AN,80,0,0,DE");
        SignUp("ace");
        PlayerPrefs.SetInt("UserMaxScore", 0);
        // The server best is 4 while the local best is 0, so the ranking, taken from the server,
        // puts ace first above low's 0. The up row then shows the number-one texts, since there is
        // no one above.
        Server(s => s.MATHDUNK_updateUserInfo("ace", "4", "4", ""));
        Host.Play("ShowRankinglist");
        Assert.True(Shown("rankingPanelClose"));
        Assert.Equal(("!!", "You Are", "No.1"), (TextOf("RankingUpRankTxt"), TextOf("RankingUpIDTxt"), TextOf("RankingUpScoreTxt")));
        Assert.Equal(("1  ", "ace    "), (TextOf("RankingMyRankTxt"), TextOf("RankingMyIDTxt")));
        Assert.Equal("low    ", TextOf("RankingDownIDTxt"));
        Host.Play("CloseRankingPanel");
        Assert.False(Shown("rankingPanel"));
        // tapBtn's own active flag is checked, not activeInHierarchy.
        Assert.True(Find("tapBtn").activeSelf);
    }

    [Fact]
    public void DrawnLineSkipsClosePointsAndGetsColliderFromTwoPoints()
    {
        Play();
        // One point gives one line position but no collider points, since an edge needs two.
        Host.Play("draw 0,0");
        var first = Find("Line(Clone)");
        Assert.Equal(1, first.GetComponent<LineRenderer>().positionCount);
        Assert.Empty(first.GetComponent<EdgeCollider2D>().points);

        // 1.05,1 lies close enough to 1,1 to be skipped, so only two points remain. A new draw
        // makes a new line object.
        Host.Play("draw 1,1 1.05,1 2,2");
        var second = Engine.objects.Last(o => o.name == "Line(Clone)");
        Assert.NotSame(first, second);
        Assert.Equal(2, second.GetComponent<LineRenderer>().positionCount);
        Assert.Equal(new[] { new Vector2(1, 1), new Vector2(2, 2) }, second.GetComponent<EdgeCollider2D>().points);
    }
}
