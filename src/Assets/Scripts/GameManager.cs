/*
 * Runs one play scene in which a ball is shot at one of two baskets that show arithmetic answers.
 * It switches the menu, pause, game-over and ranking panels. Each round, ChangeBasketPosition
 * stores the quadrant that ChangeBasketPosition_Bad must avoid, so it has to run first. The
 * ChangeWarningObjectPos coroutine picks an exercise by the current score and puts the right
 * answer (kept in sum) on basket and a different value on basket_Bad. It then shows the warning
 * marker and places the ball below it. On game over the best score is saved to PlayerPrefs and
 * sent through Zalranex_Http, an interstitial countdown is stepped, and the ranking rows are
 * filled from the server reply.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using EasyMobile;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Scene objects assigned in the Inspector; every method below switches these on and off
    /// directly rather than through a state machine.
    /// </summary>
    public GameObject menuPanel, gamePanel, pausePanel, gameOverPanel, gameOverPanelNoAds, rankingPanel, rankingPanelClose;
    public GameObject tapBtn;
    public GameObject ball, ballParent;
    public GameObject basket, basket_Bad, warningObject;
    /// <summary>
    /// The board sprite and its collider are toggled together by ChangeBasketPosition, depending on
    /// how close the basket is to the screen centre.
    /// </summary>
    public SpriteRenderer basketBoardSprite;
    public Collider2D basketBoardColl;
    /// <summary>
    /// Same pairing as basketBoardSprite/basketBoardColl, but driven by ChangeBasketPosition_Bad
    /// for the bad basket.
    /// </summary>
    public SpriteRenderer basketBoardSprite_Bad;
    public Collider2D basketBoardColl_Bad;
    /// <summary>
    /// Turned off for half a second of game time each time ChangeWarningObjectPos places the ball
    /// at y = -6, and turned back on afterwards.
    /// </summary>
    public Collider2D bottomColl;
    /// <summary>
    /// Quadrant indexes 0 to 3 picked by ChangeBasketPosition; number_Bad is kept in a field so
    /// ChangeBasketPosition_Bad, called later, can read it.
    /// </summary>
    private int number, number_Bad;
    public Text examTxt;
    /// <summary>
    /// Correct answer of the exercise on screen, written by every getExamResult method and used to
    /// pick which button_score_ child of basket is shown.
    /// </summary>
    public int sum;
    public GameObject examPanel;
    /// <summary>
    /// serverComplete becomes true only after a successful score upload, so later GameOver calls do
    /// nothing until StartGame clears it again.
    /// </summary>
    public bool serverComplete, isRewardsGame;
    public Text RankingUpRankTxt, RankingMyRankTxt, RankingDownRankTxt, RankingUpIDTxt, RankingMyIDTxt, RankingDownIDTxt, RankingUpScoreTxt, RankingMyScoreTxt, RankingDownScoreTxt;
    public Image RankingUpCountryImg, RankingMyCountryImg, RankingDownCountryImg;
    /// <summary>
    /// Set by GameOver and read by ShowRankinglist: while true, the ranking panel's close button
    /// stays hidden.
    /// </summary>
    public bool isGameover;
    public GameObject socialBtnAndroid, socialBtnIOS;
    public Text doublePointTxt, operatorTxt;
    public GameObject networkErrorPanel;
    [HideInInspector] public bool isTap, isStartGame;
    public bool isFirstTime = true;

    /// <summary>
    /// Static access point set in Awake; if several GameManager objects wake, the last one to run
    /// Awake is the one returned.
    /// </summary>
    public static GameManager Instance { set; get; }

    private void Awake()
    {
        // Assigned in Awake so that other scripts' Start methods can already use
        // GameManager.Instance.
        Instance = this;
        // Asks Unity for up to 120 frames per second; the device may still cap it lower.
        Application.targetFrameRate = 120;
    }

    void OnEnable()
    {
        // EasyMobile raises these static events; subscribing in OnEnable and removing the same
        // handlers in OnDisable keeps an object destroyed by a scene load from still receiving
        // them.
        InAppPurchasing.PurchaseCompleted += OnPurchaseCompleted;
        InAppPurchasing.PurchaseFailed += OnPurchaseFailed;
        Advertising.RewardedAdCompleted += OnRewardedAdCompleted;
    }

    void OnDisable()
    {
        InAppPurchasing.PurchaseCompleted -= OnPurchaseCompleted;
        InAppPurchasing.PurchaseFailed -= OnPurchaseFailed;
        Advertising.RewardedAdCompleted -= OnRewardedAdCompleted;
    }

    // 광고 보고 이어하기
    void OnRewardedAdCompleted()
    {
        // The flag survives the scene reload done by RewardComplete, so the next GameOver can see
        // that an ad was watched and show gameOverPanelNoAds instead of gameOverPanel.
        PlayerPrefs.SetInt("UserSeeAds", 1);
        RewardComplete();
    }

    void OnPurchaseCompleted(IAPProduct product)
    {
        // Any completed purchase sets this flag; the product argument is not checked.
        PlayerPrefs.SetInt("UserNoAdsPurchase", 1);
    }

    void OnPurchaseFailed(IAPProduct product)
    {
    }

    public void Purchase()
    {
        // Only the "NoAds" product is bought here; the result comes back through
        // OnPurchaseCompleted or OnPurchaseFailed.
        InAppPurchasing.Purchase("NoAds");
    }

    void Start()
    {
        // The Android social button is switched on whenever it is assigned; socialBtnIOS is not
        // touched here.
        if (socialBtnAndroid != null)
            socialBtnAndroid.SetActive(true);

        // Turns on the ball skin chosen in the shop: a stored UserNowItem of 2 activates the child
        // "Item2Ball", and a missing key falls back to "Item0Ball".
        ball.transform.Find("Item" + PlayerPrefs.GetInt("UserNowItem", 0) + "Ball").gameObject.SetActive(true);

        isTap = false;
        isStartGame = false;
        // Time.timeScale is global and outlasts scene loads, so resetting it here undoes a Pause
        // made before the scene was reloaded.
        Time.timeScale = 1;        
        bottomColl.enabled = true;        
        isGameover = false;
        // Requests the interstitial early so IsInterstitialAdReady can be true by the time
        // GameOver wants to show it.
        Advertising.LoadInterstitialAd();
    }

    public void StartGame()
    {
        menuPanel.SetActive(false);
        gamePanel.SetActive(true);
        // Clearing serverComplete re-arms GameOver for the new round.
        serverComplete = false;
        isGameover = false;
        // A rewarded ad is requested only if none is ready, so RewardsGame can usually show one at
        // game over.
        if (!Advertising.IsRewardedAdReady())
        {
            Advertising.LoadRewardedAd();
        }
    }

    public void Pause()
    {
        pausePanel.SetActive(true);
        // Time scale 0 freezes physics, scaled time and WaitForSeconds coroutines such as
        // ChangeWarningObjectPos until Resume sets it back to 1.
        Time.timeScale = 0;
    }

    public void Resume()
    {
        pausePanel.SetActive(false);
        Time.timeScale = 1;
    }

    public void goShopping()
    {
        StartCoroutine(LoadFirstLevel());
    }

    IEnumerator LoadFirstLevel()
    {
        // WaitForSeconds counts scaled time, so the load happens one second of game time after
        // goShopping is called.
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene("Shopping");
    }

    public void RewardsGame()
    {
        // If no ad is ready, this tap only starts loading one, and the player has to tap again;
        // the reward itself arrives later through OnRewardedAdCompleted.
        if (Advertising.IsRewardedAdReady())
        {
            Advertising.ShowRewardedAd();
        }
        else
        {
            Advertising.LoadRewardedAd();
        }
    }

    public void RewardComplete()
    {
        gameOverPanel.SetActive(false);
        rankingPanel.SetActive(false);
        // Reloading "Main" starts the scene over; the Start method resets time scale, flags and
        // the bottom collider.
        SceneManager.LoadScene("Main");
    }

    public void GameOver()
    {       
        // Runs once per round: after a successful upload serverComplete is true and repeated calls
        // return at once, while after a server error it stays false so a later call redoes the
        // panels and upload.
        if (!serverComplete)
        {
            isGameover = true;

            // A rewarded ad watched before this game over selects the alternate panel, and the
            // flag is cleared so only that one game over uses it.
            if (PlayerPrefs.GetInt("UserSeeAds") == 1)
            {
                gameOverPanelNoAds.SetActive(true);
                rankingPanel.SetActive(true);
                PlayerPrefs.SetInt("UserSeeAds", 0);
            }
            else
            {
                gameOverPanel.SetActive(true);
                rankingPanel.SetActive(true);
            }
            // A missing UserMaxScore reads as 0, so the first positive score is always stored as
            // the best.
            if (ScoreManager.Instance.getCurrentPoint() > PlayerPrefs.GetInt("UserMaxScore"))
            {
                PlayerPrefs.SetInt("UserMaxScore", ScoreManager.Instance.getCurrentPoint());
            }

            Zalranex_Http.ZalranexHttpCallServlet zalranexHttpCallServlet = new Zalranex_Http.ZalranexHttpCallServlet();
            // Sends user id, this round's score, best score and the device identifier; the
            // returned string is checked against "SERVER_ERROR" right after the call.
            string result = zalranexHttpCallServlet.MATHDUNK_updateUserInfo(PlayerPrefs.GetString("UserId"), ScoreManager.Instance.getCurrentPoint().ToString(), PlayerPrefs.GetInt("UserMaxScore").ToString(), SystemInfo.deviceUniqueIdentifier);

            if (result != "SERVER_ERROR")
            {

                // Interstitial countdown: starting from a stored 2, the first successful game over
                // stores 1 and the next reaches 0, resets the counter to 2 and shows an ad if one
                // is loaded. The result is one ad for every two uploads.
                int count = PlayerPrefs.GetInt("UserAdsTime");
                count--;
                if (count == 0)
                {
                    PlayerPrefs.SetInt("UserAdsTime", 2);
                    if (Advertising.IsInterstitialAdReady())
                    {
                        Advertising.ShowInterstitialAd();
                    }
                }
                else
                {
                    PlayerPrefs.SetInt("UserAdsTime", count);
                }

                serverComplete = true;
                // The ranking is fetched only after the score upload succeeded, so the list
                // already includes this round's score.
                ShowRankinglist();

            }
            else
            {
                networkErrorPanel.SetActive(true);
            }

        }
    }

    public void ShowRankinglist()
    {
        tapBtn.SetActive(false);
        rankingPanel.SetActive(true);

        // At game over the close button stays hidden, so the ranking panel stays on screen; opened
        // from elsewhere it can be closed with CloseRankingPanel.
        if (isGameover)
        {
            rankingPanelClose.SetActive(false);
        }
        else
        {
            rankingPanelClose.SetActive(true);
        }

        Zalranex_Http.ZalranexHttpCallServlet zalranexHttpCallServlet = new Zalranex_Http.ZalranexHttpCallServlet();
        string result = zalranexHttpCallServlet.MATHDUNK_selectUserRankingNumberUpDown(PlayerPrefs.GetString("UserId"));

        if (result != "SERVER_ERROR")
        {
            // The reply is '|'-separated; entries 1 onward are rows of comma-separated fields: 0
            // is the rank, 1 the id, 2 the score, 4 a sprite name under Resources/country. Entry 0
            // and field 3 are not read.
            string[] arrResult = result.Split('|');


            // Four entries means a player above, the player, and a player below. Padding keeps
            // columns aligned: rank "7" becomes "7  " and score "120" becomes "   120".
            if (arrResult.Length == 4)
            {
                string[] rankingRow = arrResult[1].Split(',');
                RankingUpRankTxt.text = rankingRow[0].PadRight(3, ' ');
                RankingUpCountryImg.overrideSprite = Resources.Load<Sprite>("country/" + rankingRow[4]);
                RankingUpIDTxt.text = rankingRow[1].PadRight(7, ' ');
                RankingUpScoreTxt.text = rankingRow[2].PadLeft(6, ' ');

                string[] rankingRow2 = arrResult[2].Split(',');
                RankingMyRankTxt.text = rankingRow2[0].PadRight(3, ' ');
                RankingMyCountryImg.overrideSprite = Resources.Load<Sprite>("country/" + rankingRow2[4]);
                RankingMyIDTxt.text = rankingRow2[1].PadRight(7, ' ');
                RankingMyScoreTxt.text = rankingRow2[2].PadLeft(6, ' ');

                string[] rankingRow3 = arrResult[3].Split(',');
                RankingDownRankTxt.text = rankingRow3[0].PadRight(3, ' ');
                RankingDownCountryImg.overrideSprite = Resources.Load<Sprite>("country/" + rankingRow3[4]);
                RankingDownIDTxt.text = rankingRow3[1].PadRight(7, ' ');
                RankingDownScoreTxt.text = rankingRow3[2].PadLeft(6, ' ');
            }
            else if (arrResult.Length == 3) // 1위를 했을 경우
            {
                string[] rankingRow2 = arrResult[1].Split(',');
                RankingUpRankTxt.text = "!!";
                RankingUpCountryImg.overrideSprite = Resources.Load<Sprite>("country/" + rankingRow2[4]);
                RankingUpIDTxt.text = "You Are";
                RankingUpScoreTxt.text = "No.1";

                RankingMyRankTxt.text = rankingRow2[0].PadRight(3, ' ');
                RankingMyCountryImg.overrideSprite = Resources.Load<Sprite>("country/" + rankingRow2[4]);
                RankingMyIDTxt.text = rankingRow2[1].PadRight(7, ' ');
                RankingMyScoreTxt.text = rankingRow2[2].PadLeft(6, ' ');

                string[] rankingRow3 = arrResult[2].Split(',');
                RankingDownRankTxt.text = rankingRow3[0].PadRight(3, ' ');
                RankingDownCountryImg.overrideSprite = Resources.Load<Sprite>("country/" + rankingRow3[4]);
                RankingDownIDTxt.text = rankingRow3[1].PadRight(7, ' ');
                RankingDownScoreTxt.text = rankingRow3[2].PadLeft(6, ' ');
            }
        }
        else
        {
            networkErrorPanel.SetActive(true);
        }
    }

    public void CloseRankingPanel()
    {
        // Restores the tap button that ShowRankinglist hid.
        tapBtn.SetActive(true);
        rankingPanelClose.SetActive(false);
        rankingPanel.SetActive(false);
    }

    /// <summary>
    /// Redraws from 0 to 3 until the value differs from exceptNumber. For example, with 2 excluded
    /// it keeps drawing until it gets 0, 1 or 3. If exceptNumber is outside 0 to 3, the first draw
    /// is returned.
    /// </summary>
    int getExceptRandomNumber(int exceptNumber)
    {
        var number = 0;
        while (true)
        {
            number = Random.Range(0, 4);
            if (number == exceptNumber) {
                continue;
            }
            break;
        }
        return number;
    }

    public void ChangeBasketPosition()
    {
        // Quadrants: 0 lower left, 1 lower right, 2 upper left, 3 upper right. Lower uses y
        // between -2.5 and -1, upper uses y between 1 and 1.5. number_Bad is drawn here so the bad
        // basket gets a different quadrant.
        number = Random.Range(0, 4);
        number_Bad = getExceptRandomNumber(number);

        if (number == 0)
        {
            basket.transform.position = new Vector2(Random.Range(-1.3f, -0.5f), Random.Range(-2.5f, -1f));
        }
        else if (number == 1)
        {
            basket.transform.position = new Vector2(Random.Range(0.5f, 1.3f), Random.Range(-2.5f, -1f));
        }
        else if (number == 2)
        {
            basket.transform.position = new Vector2(Random.Range(-1.3f, -0.5f), Random.Range(1f, 1.5f));
        }
        else if (number == 3)
        {
            basket.transform.position = new Vector2(Random.Range(0.5f, 1.3f), Random.Range(1f, 1.5f));
        }

        // Near the centre the backboard is hidden along with its collider. For example, x = -0.8
        // turns both off and x = -1.2 turns both on.
        if (basket.transform.position.x >= -1 && basket.transform.position.x <= 1)
        {
            basketBoardSprite.enabled = false;
            basketBoardColl.enabled = false;
        }
        else
        {
            basketBoardSprite.enabled = true;
            basketBoardColl.enabled = true;
        }
    }

    public void ChangeBasketPosition_Bad()
    {
        // Reads the quadrant stored by the last ChangeBasketPosition call, so that method must run
        // first in each round. The x ranges reach 1.5 instead of 1.3.
        if (number_Bad == 0)
        {
            basket_Bad.transform.position = new Vector2(Random.Range(-1.5f, -0.5f), Random.Range(-2.5f, -1f));
        }
        else if (number_Bad == 1)
        {
            basket_Bad.transform.position = new Vector2(Random.Range(0.5f, 1.5f), Random.Range(-2.5f, -1f));
        }
        else if (number_Bad == 2)
        {
            basket_Bad.transform.position = new Vector2(Random.Range(-1.5f, -0.5f), Random.Range(1f, 1.5f));
        }
        else if (number_Bad == 3)
        {
            basket_Bad.transform.position = new Vector2(Random.Range(0.5f, 1.5f), Random.Range(1f, 1.5f));
        }

        // Same centre test as the good basket: with x from 0.5 to 1.5, a value of 0.9 hides the
        // board while 1.1 shows it.
        if (basket_Bad.transform.position.x >= -1 && basket_Bad.transform.position.x <= 1)
        {
            basketBoardSprite_Bad.enabled = false;
            basketBoardColl_Bad.enabled = false;
        }
        else
        {
            basketBoardSprite_Bad.enabled = true;
            basketBoardColl_Bad.enabled = true;
        }
    }

    public IEnumerator ChangeWarningObjectPos()
    {
        // Score bands choose the exercise, each half the time: 0 to 20 one-digit add or subtract,
        // 21 to 40 two-digit-plus-one add or subtraction. Bands 41 to 60 and 61 to 80 use the same
        // pair, and 81 to 100 uses two-digit add or subtract.
        if (ScoreManager.Instance.getCurrentPoint() >= 0 && ScoreManager.Instance.getCurrentPoint() <= 20)
        {
            if (Random.Range(0, 2) == 0)
            {
                this.getExamResultBasketText1Digit();
            }
            else
            {
                this.getExamResultBasketText1Digit_Minus();
            }
        }
        else if (ScoreManager.Instance.getCurrentPoint() >= 21 && ScoreManager.Instance.getCurrentPoint() <= 40)
        {
            if (Random.Range(0, 2) == 0)
            {
                this.getExamResultBasketText2Digit_2_1();
            }
            else
            {
                this.getExamResultBasketText2_1_Minus();
            }
        }
        else if (ScoreManager.Instance.getCurrentPoint() >= 41 && ScoreManager.Instance.getCurrentPoint() <= 60)
        {
            if (Random.Range(0, 2) == 0)
            {
                this.getExamResultBasketText2Digit_1_2();
            }
            else
            {
                this.getExamResultBasketText2_1_Minus();
            }
        }
        else if (ScoreManager.Instance.getCurrentPoint() >= 61 && ScoreManager.Instance.getCurrentPoint() <= 80)
        {
            if (Random.Range(0, 2) == 0)
            {
                this.getExamResultBasketText2Digit_1_2();
            }
            else
            {
                this.getExamResultBasketText2_1_Minus();
            }
        }
        else if (ScoreManager.Instance.getCurrentPoint() >= 81 && ScoreManager.Instance.getCurrentPoint() <= 100)
        {
            if (Random.Range(0, 2) == 0)
            {
                this.getExamResultBasketText2Digit_2_2();
            }
            else
            {
                this.getExamResultBasketText2_2_Minus_0_to_10_19();
            }
        }
        else
        {
            // Any score outside 0 to 100 lands here and picks one of three larger exercises, with
            // Random.Range(0, 3) giving 0, 1 or 2.
            int examType = Random.Range(0, 3);
            if (examType == 0)
            {
                this.getExamResultBasketText2Digit_2_2_20to50();
            }
            else if (examType == 1)
            {
                this.getExamResultBasketText2_2_Minus_10_49();
            }
            else
            {
                this.getExamResultBasketTextMultiply();
            }
        }

        // The warning marker goes on the opposite side of the basket at y = -4.5: a basket at x =
        // -0.7 puts it between 1 and 2.
        if (basket.transform.position.x <= 0)
        {

            warningObject.transform.position = new Vector2(Random.Range(1f, 2f), -4.5f);

        }
        else if (basket.transform.position.x > 0)
        {

            warningObject.transform.position = new Vector2(Random.Range(-2f, -1f), -4.5f);

        }
        warningObject.SetActive(true);

        // The marker shows for one second of game time before the ball appears.
        yield return new WaitForSeconds(1f);

        warningObject.SetActive(false);
        // The active ball skin is moved under the marker's x at y = -6 and turned on. This
        // coroutine gives it no velocity.
        ball.transform.Find("Item" + PlayerPrefs.GetInt("UserNowItem", 0) + "Ball").position = new Vector2(warningObject.transform.position.x, -6);
        ball.transform.Find("Item" + PlayerPrefs.GetInt("UserNowItem", 0) + "Ball").gameObject.SetActive(true);
        // Turning the bottom collider off while the ball starts at y = -6, and back on half a
        // second later, is the reason Start and the end of this coroutine both enable it.
        bottomColl.enabled = false;

        AudioController.Instance.PlayAudio(AudioController.Instance.shotSound);

        yield return new WaitForSeconds(.5f);
        bottomColl.enabled = true;

    }

    /// <summary>
    /// Every getExamResult method follows one pattern: it sets the operator text and draws
    /// operands. It hides all operand and score children, shows the two operand children and the
    /// sum on basket, then shows a different value on basket_Bad.
    /// </summary>
    public void getExamResultBasketText1Digit()
    {
        operatorTxt.text = "+";
        int randomNumber1, randomNumber2;
        while (true)
        {
            // Random.Range with ints excludes the top value, so operands run 0 to 8; pairs above 9
            // are redrawn, e.g. 5 + 6 = 11 is rejected and 4 + 3 = 7 kept.
            randomNumber1 = Random.Range(0, 9);
            randomNumber2 = Random.Range(0, 9);
            sum = randomNumber1 + randomNumber2;
            if (sum > 9) continue;
            break;
        }

        for(var i = 0; i <= 9; i++) {
             examPanel.transform.Find("BeforeOperator_" + i).gameObject.SetActive(false);
            examPanel.transform.Find("AfterOperator_" + i).gameObject.SetActive(false);
        }
        for(var i = 0; i <= 9; i++) {
            basket.transform.Find("button_score_" + i).gameObject.SetActive(false);
            basket_Bad.transform.Find("button_score_" + i).gameObject.SetActive(false);
        }
        
        // Operands and answers map straight to child names: 4 + 3 shows BeforeOperator_4,
        // AfterOperator_3 and button_score_7.
        GameObject objBefore = examPanel.transform.Find("BeforeOperator_" + randomNumber1).gameObject;
        objBefore.SetActive(true);
        GameObject objAfter = examPanel.transform.Find("AfterOperator_" + randomNumber2).gameObject;
        objAfter.SetActive(true);
        GameObject objBasket = basket.transform.Find("button_score_" + sum).gameObject;
        objBasket.SetActive(true);

        int randomNumber3;
        while (true)
        {
            // The wrong value is redrawn from 0 to 8 until it differs from sum, so the two baskets
            // never show the same number.
            randomNumber3 = Random.Range(0, 9);
            if (sum == randomNumber3) continue;
            break;
        }
        GameObject objBasketWrong = basket_Bad.transform.Find("button_score_" + randomNumber3).gameObject;
        objBasketWrong.SetActive(true);        
    }


    public void getExamResultBasketText2Digit_2_1()
    {
        operatorTxt.text = "+";
        // First operand 10 to 18 and second 0 to 8 give sums of 10 to 26, e.g. 15 + 7 = 22.
        int randomNumber1 = Random.Range(10, 19);
        int randomNumber2 = Random.Range(0, 9);
        sum = randomNumber1 + randomNumber2;

        for (var i = 0; i <= 49; i++) {
            examPanel.transform.Find("BeforeOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("AfterOperator_" + i).gameObject.SetActive(false);
        }
        
        for (var i = 0; i <= 99; i++) {
            basket.transform.Find("button_score_" + i).gameObject.SetActive(false);
            basket_Bad.transform.Find("button_score_" + i).gameObject.SetActive(false);
        }

        GameObject objBefore = examPanel.transform.Find("BeforeOperator_" + randomNumber1).gameObject;
        objBefore.SetActive(true);
        GameObject objAfter = examPanel.transform.Find("AfterOperator_" + randomNumber2).gameObject;
        objAfter.SetActive(true);
        GameObject objBasket = basket.transform.Find("button_score_" + sum).gameObject;
        objBasket.SetActive(true);

        int randomNumber3;
        while (true)
        {
            // The wrong value comes from 10 to 27, which covers every possible sum, and is redrawn
            // while equal to it.
            randomNumber3 = Random.Range(10, 28);
            if (sum == randomNumber3) continue;
            break;
        }
        GameObject objBasketWrong = basket_Bad.transform.Find("button_score_" + randomNumber3).gameObject;
        objBasketWrong.SetActive(true);
    }

    public void getExamResultBasketText2Digit_1_2()
    {
        operatorTxt.text = "+";
        // Operands are swapped compared with the 2_1 version: 0 to 8 first, 10 to 18 second, sums
        // still 10 to 26.
        int randomNumber1 = Random.Range(0, 9);
        int randomNumber2 = Random.Range(10, 19);
        sum = randomNumber1 + randomNumber2;

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("BeforeOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("AfterOperator_" + i).gameObject.SetActive(false);
        }
        
        for (var i = 0; i <= 99; i++)
        {
            basket.transform.Find("button_score_" + i).gameObject.SetActive(false);
            basket_Bad.transform.Find("button_score_" + i).gameObject.SetActive(false);

        }

        GameObject objBefore = examPanel.transform.Find("BeforeOperator_" + randomNumber1).gameObject;
        objBefore.SetActive(true);
        GameObject objAfter = examPanel.transform.Find("AfterOperator_" + randomNumber2).gameObject;
        objAfter.SetActive(true);
        GameObject objBasket = basket.transform.Find("button_score_" + sum).gameObject;
        objBasket.SetActive(true);
        int randomNumber3;
        while (true)
        {
            // The wrong value is drawn from 0 to 27 and redrawn while equal to the sum.
            randomNumber3 = Random.Range(0, 28);
            if (sum == randomNumber3) continue;
            break;
        }
        GameObject objBasketWrong = basket_Bad.transform.Find("button_score_" + randomNumber3).gameObject;
        objBasketWrong.SetActive(true);
    }

    public void getExamResultBasketText2Digit_2_2()
    {
        operatorTxt.text = "+";
        // Both operands run 10 to 18, so sums fall between 20 and 36.
        int randomNumber1 = Random.Range(10, 19);
        int randomNumber2 = Random.Range(10, 19);
        sum = randomNumber1 + randomNumber2;

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("BeforeOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("AfterOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 99; i++) {
            basket.transform.Find("button_score_" + i).gameObject.SetActive(false);
            basket_Bad.transform.Find("button_score_" + i).gameObject.SetActive(false);
        }
        
        GameObject objBefore = examPanel.transform.Find("BeforeOperator_" + randomNumber1).gameObject;
        objBefore.SetActive(true);
        GameObject objAfter = examPanel.transform.Find("AfterOperator_" + randomNumber2).gameObject;
        objAfter.SetActive(true);
        GameObject objBasket = basket.transform.Find("button_score_" + sum).gameObject;
        objBasket.SetActive(true);
        int randomNumber3;
        while (true)
        {
            // Wrong values come from 20 to 37, the same neighbourhood as the real sum.
            randomNumber3 = Random.Range(20, 38);
            if (sum == randomNumber3) continue;
            break;
        }
        GameObject objBasketWrong = basket_Bad.transform.Find("button_score_" + randomNumber3).gameObject;
        objBasketWrong.SetActive(true);
    }

    public void getExamResultBasketText2Digit_2_2_20to50()
    {
        operatorTxt.text = "+";
        // Operands 20 to 48 give sums from 40 to 96, which stay within the button_score_ children
        // 0 to 99 cleared below.
        int randomNumber1 = Random.Range(20, 49);
        int randomNumber2 = Random.Range(20, 49);
        sum = randomNumber1 + randomNumber2;

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("BeforeOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("AfterOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 99; i++)
        {
            basket.transform.Find("button_score_" + i).gameObject.SetActive(false);
            basket_Bad.transform.Find("button_score_" + i).gameObject.SetActive(false);
        }

        GameObject objBefore = examPanel.transform.Find("BeforeOperator_" + randomNumber1).gameObject;
        objBefore.SetActive(true);
        GameObject objAfter = examPanel.transform.Find("AfterOperator_" + randomNumber2).gameObject;
        objAfter.SetActive(true);
        GameObject objBasket = basket.transform.Find("button_score_" + sum).gameObject;
        objBasket.SetActive(true);
        int randomNumber3;
        while (true)
        {
            // The wrong value is drawn from 40 to 98 and redrawn while equal to the sum.
            randomNumber3 = Random.Range(40, 99);
            if (sum == randomNumber3) continue;
            break;
        }
        GameObject objBasketWrong = basket_Bad.transform.Find("button_score_" + randomNumber3).gameObject;
        objBasketWrong.SetActive(true);
    }

    public void getExamResultBasketText1Digit_Minus()
    {
        operatorTxt.text = "-";
        int randomNumber1, randomNumber2;
        while (true)
        {
            // Both operands run 0 to 8, and pairs with a negative difference are redrawn, so the
            // answer lies between 0 and 8, e.g. 7 - 3 = 4.
            randomNumber1 = Random.Range(0, 9);
            randomNumber2 = Random.Range(0, 9);
            sum = randomNumber1 - randomNumber2;
            if (sum < 0) continue;
            break;
        }

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("BeforeOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("AfterOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 99; i++) {
            basket.transform.Find("button_score_" + i).gameObject.SetActive(false);
            basket_Bad.transform.Find("button_score_" + i).gameObject.SetActive(false);
        }

        GameObject objBefore = examPanel.transform.Find("BeforeOperator_" + randomNumber1).gameObject;
        objBefore.SetActive(true);
        GameObject objAfter = examPanel.transform.Find("AfterOperator_" + randomNumber2).gameObject;
        objAfter.SetActive(true);
        GameObject objBasket = basket.transform.Find("button_score_" + sum).gameObject;
        objBasket.SetActive(true);

        int randomNumber3;
        while (true)
        {
            // Nine values from 0 to 8 always leave at least eight choices different from the
            // answer, so this loop ends.
            randomNumber3 = Random.Range(0, 9);
            if (sum == randomNumber3) continue;
            break;
        }
        GameObject objBasketWrong = basket_Bad.transform.Find("button_score_" + randomNumber3).gameObject;
        objBasketWrong.SetActive(true);
    }


    public void getExamResultBasketText2_1_Minus()
    {
        operatorTxt.text = "-";
        int randomNumber1, randomNumber2;
        while (true)
        {
            // First operand 10 to 18 minus second 0 to 8 gives differences from 2 to 18, e.g. 16 -
            // 5 = 11.
            randomNumber1 = Random.Range(10, 19);
            randomNumber2 = Random.Range(0, 9);
            sum = randomNumber1 - randomNumber2;
            if (sum < 0) continue;
            break;
        }

        for (var i = 0; i <= 49; i++) {
            examPanel.transform.Find("BeforeOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 49; i++) {
            examPanel.transform.Find("AfterOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 99; i++) {
            basket.transform.Find("button_score_" + i).gameObject.SetActive(false);
            basket_Bad.transform.Find("button_score_" + i).gameObject.SetActive(false);
        }

        GameObject objBefore = examPanel.transform.Find("BeforeOperator_" + randomNumber1).gameObject;
        objBefore.SetActive(true);
        GameObject objAfter = examPanel.transform.Find("AfterOperator_" + randomNumber2).gameObject;
        objAfter.SetActive(true);
        GameObject objBasket = basket.transform.Find("button_score_" + sum).gameObject;
        objBasket.SetActive(true);

        int randomNumber3;
        while (true)
        {
            // The wrong value is drawn from 0 to 9 only, so with an answer of 10 or more the first
            // draw is always accepted.
            randomNumber3 = Random.Range(0, 10);
            if (sum == randomNumber3) continue;
            break;

        }
        GameObject objBasketWrong = basket_Bad.transform.Find("button_score_" + randomNumber3).gameObject;
        objBasketWrong.SetActive(true);
    }

    public void getExamResultBasketText2_2_Minus_0_to_10_19()
    {
        operatorTxt.text = "-";
        int randomNumber1, randomNumber2;
        while (true)
        {
            // Both operands run 10 to 18, and pairs with a negative difference are redrawn, giving
            // answers from 0 to 8, e.g. 17 - 12 = 5.
            randomNumber1 = Random.Range(10, 19);
            randomNumber2 = Random.Range(10, 19);
            sum = randomNumber1 - randomNumber2;
            if (sum < 0) continue;
            break;
        }

        for (var i = 0; i <= 49; i++) {
            examPanel.transform.Find("BeforeOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 49; i++) {
            examPanel.transform.Find("AfterOperator_" + i).gameObject.SetActive(false);
        }
        
        for (var i = 0; i <= 99; i++) {
            basket.transform.Find("button_score_" + i).gameObject.SetActive(false);
            basket_Bad.transform.Find("button_score_" + i).gameObject.SetActive(false);
        }

        GameObject objBefore = examPanel.transform.Find("BeforeOperator_" + randomNumber1).gameObject;
        objBefore.SetActive(true);
        GameObject objAfter = examPanel.transform.Find("AfterOperator_" + randomNumber2).gameObject;
        objAfter.SetActive(true);
        GameObject objBasket = basket.transform.Find("button_score_" + sum).gameObject;
        objBasket.SetActive(true);
        int randomNumber3;
        while (true)
        {
            // The wrong value comes from 0 to 8, the same range as the answer.
            randomNumber3 = Random.Range(0, 9);
            if (sum == randomNumber3) continue;
            break;
        }
        GameObject objBasketWrong = basket_Bad.transform.Find("button_score_" + randomNumber3).gameObject;
        objBasketWrong.SetActive(true);
    }

    public void getExamResultBasketText2_2_Minus_10_49()
    {
        operatorTxt.text = "-";
        int randomNumber1, randomNumber2;
        while (true)
        {
            // Operands 10 to 48, with negative pairs redrawn, give answers from 0 to 38, e.g. 41 -
            // 23 = 18.
            randomNumber1 = Random.Range(10, 49);
            randomNumber2 = Random.Range(10, 49);
            sum = randomNumber1 - randomNumber2;
            if (sum < 0) continue;
            break;
        }

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("BeforeOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("AfterOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 99; i++)
        {
            basket.transform.Find("button_score_" + i).gameObject.SetActive(false);
            basket_Bad.transform.Find("button_score_" + i).gameObject.SetActive(false);
        }

        GameObject objBefore = examPanel.transform.Find("BeforeOperator_" + randomNumber1).gameObject;
        objBefore.SetActive(true);
        GameObject objAfter = examPanel.transform.Find("AfterOperator_" + randomNumber2).gameObject;
        objAfter.SetActive(true);
        
        GameObject objBasket = basket.transform.Find("button_score_" + sum).gameObject;
        objBasket.SetActive(true);

        int randomNumber3;
        while (true)
        {
            // The wrong value is drawn from 0 to 38, matching the answer's range, and redrawn
            // while equal to it.
            randomNumber3 = Random.Range(0, 39);
            if (sum == randomNumber3) continue;
            break;

        }
        GameObject objBasketWrong = basket_Bad.transform.Find("button_score_" + randomNumber3).gameObject;
        objBasketWrong.SetActive(true);
    }

    public void getExamResultBasketTextMultiply()
    {
        // The operator shown is the letter "X"; sum here holds a product.
        operatorTxt.text = "X";
        int randomNumber1, randomNumber2;
        while (true)
        {
            // Factors 2 to 9 and 2 to 8 give products from 4 to 72, e.g. 7 × 6 = 42.
            randomNumber1 = Random.Range(2, 10);
            randomNumber2 = Random.Range(2, 9);
            sum = randomNumber1 * randomNumber2;
            if (sum < 0) continue;
            break;
        }

        for (var i = 0; i <= 49; i++) {
            examPanel.transform.Find("BeforeOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 49; i++)
        {
            examPanel.transform.Find("AfterOperator_" + i).gameObject.SetActive(false);
        }

        for (var i = 0; i <= 99; i++)
        {
            basket.transform.Find("button_score_" + i).gameObject.SetActive(false);
            basket_Bad.transform.Find("button_score_" + i).gameObject.SetActive(false);
        }

        GameObject objBefore = examPanel.transform.Find("BeforeOperator_" + randomNumber1).gameObject;
        objBefore.SetActive(true);
        GameObject objAfter = examPanel.transform.Find("AfterOperator_" + randomNumber2).gameObject;
        objAfter.SetActive(true);
        GameObject objBasket = basket.transform.Find("button_score_" + sum).gameObject;
        objBasket.SetActive(true);
        int randomNumber3;
        while (true)
        {
            // The wrong value is drawn from 0 to 89 and redrawn while equal to the product.
            randomNumber3 = Random.Range(0, 90);
            if (sum == randomNumber3) continue;
            break;
        }
        GameObject objBasketWrong = basket_Bad.transform.Find("button_score_" + randomNumber3).gameObject;
        objBasketWrong.SetActive(true);
    }


}
