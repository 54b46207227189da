// The engine's host part: builds MathDunk's three scenes (Login, Main, Shopping) as Unity's scene files would,
// every object the scripts look up or have wired, active or hidden as a player first sees them.
// Art is a blank placeholder sprite named after its path.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Built once by Register and given to every LineDrawer that BuildMain makes, so each load of
    /// Main reuses the same prefab. If Register runs while no scene is loaded, the prefab joins no
    /// scene's roots, so the engine never wakes or updates it; only copies made by Instantiate
    /// become live.
    /// </summary>
    static GameObject linePrefab;

    /// <summary>
    /// Must run before any Engine.Load, because Load calls the builder stored under the scene name
    /// directly and an unregistered name throws KeyNotFoundException.
    /// </summary>
    public static void Register()
    {
        linePrefab = MakeLinePrefab();
        Engine.AddScene("Login", BuildLogin);
        Engine.AddScene("Main", BuildMain);
        Engine.AddScene("Shopping", BuildShopping);
    }

    /// <summary>
    /// New objects start as scene roots; SetParent moves them under the parent, so Load's
    /// activation pass reaches each child once, through its parent. While a scene is being built it
    /// is not yet live, so SetActive here only records the flag: no Awake, OnEnable or OnDisable
    /// runs until Load activates the roots after the builder returns.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.SetParent(parent.transform);
        gameObject.SetActive(active);
        return gameObject;
    }

    static Text MakeText(string name, GameObject parent, string text = "", bool active = true)
    {
        Text component = Make(name, parent, active).AddComponent<Text>();
        component.text = text;
        return component;
    }

    static SpriteRenderer MakeSprite(string name, GameObject parent, string sprite, bool active = true)
    {
        SpriteRenderer renderer = Make(name, parent, active).AddComponent<SpriteRenderer>();
        renderer.sprite = Resources.Load<Sprite>(sprite);
        return renderer;
    }

    // 인스펙터에서 버튼의 OnClick 에 스크립트 메서드를 연결한 것과 같음
    static GameObject MakeButton(string name, GameObject parent, MonoBehaviour target, string method, bool active = true) =>
        Wire(Make(name, parent, active), target, method);

    /// <summary>
    /// Binds a parameterless instance method of the target, public or not, found by name. A name
    /// with no match leaves info null and throws at build time, and a method with parameters or a
    /// return value makes CreateDelegate throw ArgumentException.
    /// </summary>
    static GameObject Wire(GameObject gameObject, MonoBehaviour target, string method)
    {
        MethodInfo info = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        gameObject.AddComponent<Button>().onClick.AddListener((UnityAction)info.CreateDelegate(typeof(UnityAction), target));
        return gameObject;
    }

    /// <summary>
    /// Every field is set before any script wakes, so Awake and Start can read them; roots activate
    /// in creation order, so LangGM's Awake and OnEnable run before LoginManager's.
    /// </summary>
    static void BuildLogin()
    {
        Make("LangGM").AddComponent<LangGM>();
        LoginManager login = Make("LoginManager").AddComponent<LoginManager>();
        // Children of a hidden panel keep their own flag true and count as inactive only through
        // the panel; they get Awake when the panel is first shown.
        login.loginAlert = Make("loginAlert", null, false);
        login.userIdTxt = MakeText("userIdTxt", login.loginAlert);
        login.alertTxt = MakeText("alertTxt", login.loginAlert);
        login.LoginBtn = MakeButton("LoginBtn", login.loginAlert, login, "OnClickJoinMain");
        login.UserAgreePanel = Make("UserAgreePanel", null, false);
        login.GameAgreePanelTxt = MakeText("GameAgreePanelTxt", login.UserAgreePanel);
        MakeButton("AgreeBtn", login.UserAgreePanel, login, "GoToAgreeBtn");
        MakeButton("AgreeURLBtn", login.UserAgreePanel, login, "GoToAgreeBtnURL");
        login.NetWorkAlert = Make("NetWorkAlert", null, false);
        MakeText("NetWorkAlertTxt", login.NetWorkAlert, "Network error");
        MakeButton("ReStartBtn", login.NetWorkAlert, login, "OnClickReStartBtn");
    }

    static void BuildMain()
    {
        // LineDrawer converts the pointer through Camera.main, which finds the first object in the
        // scene carrying a Camera, so Main needs this one.
        Make("Main Camera").AddComponent<Camera>();
        GameManager game = Make("GameManager").AddComponent<GameManager>();
        ScoreManager score = Make("ScoreManager").AddComponent<ScoreManager>();
        GameObject audio = Make("AudioController");
        audio.AddComponent<AudioSource>();
        // AudioController's Awake fetches the AudioSource with GetComponent on its own object, so
        // both must share this object.
        audio.AddComponent<AudioController>().shotSound = Resources.Load<AudioClip>("sound/shot");
        score.scoreText = MakeText("scoreText", null);
        score.bestScoreText = MakeText("bestScoreText", null);

        game.menuPanel = Make("menuPanel");
        MakeButton("StartBtn", game.menuPanel, game, "StartGame");
        MakeButton("RankingBtn", game.menuPanel, game, "ShowRankinglist");
        MakeButton("ShopBtn", game.menuPanel, game, "goShopping");
        MakeButton("NoAdsBtn", game.menuPanel, game, "Purchase");
        game.socialBtnAndroid = Make("socialBtnAndroid", game.menuPanel, false);
        game.socialBtnIOS = Make("socialBtnIOS", game.menuPanel, false);

        game.ballParent = Make("ballParent");
        game.ball = Make("ball", game.ballParent);
        // Nine hidden balls, Item0Ball to Item8Ball, each with sprite ball/Item0 to ball/Item8 and
        // its own BallController; the ball parent itself stays visible.
        for (int i = 0; i <= 8; i++) MakeSprite("Item" + i + "Ball", game.ball, "ball/Item" + i, false).gameObject.AddComponent<BallController>();

        // While gamePanel is hidden its LineDrawer gets neither Start nor Update, so nothing is
        // drawn on the menu.
        game.gamePanel = Make("gamePanel", null, false);
        game.gamePanel.AddComponent<LineDrawer>().linePrefab = linePrefab;
        game.tapBtn = Make("tapBtn", game.gamePanel);
        // TapButton is both the component on tapBtn and the target of its click, so OnClickTap
        // runs on the button's own script.
        Wire(game.tapBtn, game.tapBtn.AddComponent<TapButton>(), "OnClickTap");
        MakeButton("PauseBtn", game.gamePanel, game, "Pause");
        game.examTxt = MakeText("examTxt", game.gamePanel);
        game.examPanel = Make("examPanel", game.gamePanel);
        // The exam panel's children end up as BeforeOperator_0..49 at indexes 0 to 49, operatorTxt
        // at 50, and AfterOperator_0..49 at 51 to 100; each number text shows its own index and
        // starts hidden.
        for (int i = 0; i <= 49; i++) MakeText("BeforeOperator_" + i, game.examPanel, i.ToString(), false);
        game.operatorTxt = MakeText("operatorTxt", game.examPanel);
        for (int i = 0; i <= 49; i++) MakeText("AfterOperator_" + i, game.examPanel, i.ToString(), false);
        // One Text is shared by GameManager and ScoreManager, so either one showing or hiding it
        // affects the other.
        game.doublePointTxt = score.doublePointTxt = MakeText("doublePointTxt", game.gamePanel, "DOUBLE POINT", false);
        game.basket = MakeBasket("basket", game.gamePanel, out game.basketBoardSprite, out game.basketBoardColl);
        game.basket_Bad = MakeBasket("basket_Bad", game.gamePanel, out game.basketBoardSprite_Bad, out game.basketBoardColl_Bad);
        game.warningObject = MakeSprite("warningObject", game.gamePanel, "warning", false).gameObject;
        // BallController matches the bottom by this collider itself, while both baskets are
        // matched by their game objects.
        game.bottomColl = Make("bottom", game.gamePanel).AddComponent<Collider2D>();

        game.pausePanel = Make("pausePanel", null, false);
        MakeButton("ResumeBtn", game.pausePanel, game, "Resume");
        game.gameOverPanel = Make("gameOverPanel", null, false);
        MakeButton("ContinueBtn", game.gameOverPanel, game, "RewardsGame");
        MakeButton("ShopBtn", game.gameOverPanel, game, "goShopping");
        game.gameOverPanelNoAds = Make("gameOverPanelNoAds", null, false);
        MakeButton("ShopBtn", game.gameOverPanelNoAds, game, "goShopping");
        game.networkErrorPanel = Make("networkErrorPanel", null, false);
        MakeText("networkErrorTxt", game.networkErrorPanel, "Network error");

        game.rankingPanel = Make("rankingPanel", null, false);
        game.RankingUpRankTxt = MakeText("RankingUpRankTxt", game.rankingPanel);
        game.RankingUpCountryImg = Make("RankingUpCountryImg", game.rankingPanel).AddComponent<Image>();
        game.RankingUpIDTxt = MakeText("RankingUpIDTxt", game.rankingPanel);
        game.RankingUpScoreTxt = MakeText("RankingUpScoreTxt", game.rankingPanel);
        game.RankingMyRankTxt = MakeText("RankingMyRankTxt", game.rankingPanel);
        game.RankingMyCountryImg = Make("RankingMyCountryImg", game.rankingPanel).AddComponent<Image>();
        game.RankingMyIDTxt = MakeText("RankingMyIDTxt", game.rankingPanel);
        game.RankingMyScoreTxt = MakeText("RankingMyScoreTxt", game.rankingPanel);
        game.RankingDownRankTxt = MakeText("RankingDownRankTxt", game.rankingPanel);
        game.RankingDownCountryImg = Make("RankingDownCountryImg", game.rankingPanel).AddComponent<Image>();
        game.RankingDownIDTxt = MakeText("RankingDownIDTxt", game.rankingPanel);
        game.RankingDownScoreTxt = MakeText("RankingDownScoreTxt", game.rankingPanel);
        game.rankingPanelClose = MakeButton("rankingPanelClose", game.rankingPanel, game, "CloseRankingPanel", false);
    }

    // 바구니: 골인 판정 콜라이더, 보드 (그림, 콜라이더), 숫자 0..99
    static GameObject MakeBasket(string name, GameObject parent, out SpriteRenderer boardSprite, out Collider2D boardColl)
    {
        // The basket's own collider is the goal that BallController compares against; under it,
        // board is child 0 and button_score_0..99 are children 1 to 100, each showing its index
        // and hidden at first.
        GameObject basket = MakeSprite(name, parent, "basket").gameObject;
        basket.AddComponent<Collider2D>();
        boardSprite = MakeSprite("board", basket, "board");
        boardColl = boardSprite.gameObject.AddComponent<Collider2D>();
        for (int i = 0; i <= 99; i++) MakeText("button_score_" + i, basket, i.ToString(), false);
        return basket;
    }

    /// <summary>
    /// The Line's two fields point at the prefab's own renderer and collider; Instantiate remaps
    /// such references, so each copy's Line drives its own components.
    /// </summary>
    static GameObject MakeLinePrefab()
    {
        var prefab = new GameObject("Line");
        Line line = prefab.AddComponent<Line>();
        line.currentLineRenderer = prefab.AddComponent<LineRenderer>();
        line.currentEdgeCollider2D = prefab.AddComponent<EdgeCollider2D>();
        return prefab;
    }

    static void BuildShopping()
    {
        ShoppingManager shop = Make("ShoppingManager").AddComponent<ShoppingManager>();
        shop.userCoinTxt = MakeText("userCoinTxt", null);
        shop.SelectItemPanel = Make("SelectItemPanel");
        for (int i = 0; i <= 8; i++)
            Make("Item" + i + "Img", shop.SelectItemPanel, false).AddComponent<Image>().sprite = Resources.Load<Sprite>("item/Item" + i);
        shop.Panel_Content = Make("Panel_Content");
        var itemTexts = new Text[9];
        for (int i = 0; i <= 8; i++)
        {
            // Each item button calls SelectItem0 to SelectItem8 on ShoppingManager, so all nine
            // methods must exist or Wire throws.
            GameObject item = MakeButton("Item" + i, shop.Panel_Content, shop, "SelectItem" + i);
            // Labels by index: 0 gets an empty string, 3 to 5 get "100", and 1, 2, 6, 7 and 8 get
            // "AD".
            itemTexts[i] = MakeText("ItemTxt", item, i >= 3 && i <= 5 ? "100" : i == 0 ? "" : "AD");
        }
        (shop.itemTxt_0, shop.itemTxt_1, shop.itemTxt_2, shop.itemTxt_3, shop.itemTxt_4) = (itemTexts[0], itemTexts[1], itemTexts[2], itemTexts[3], itemTexts[4]);
        (shop.itemTxt_5, shop.itemTxt_6, shop.itemTxt_7, shop.itemTxt_8) = (itemTexts[5], itemTexts[6], itemTexts[7], itemTexts[8]);
        MakeButton("ReturnBtn", null, shop, "reTurnToGame");
        shop.networkErrorPanel = Make("networkErrorPanel", null, false);
        MakeText("networkErrorTxt", shop.networkErrorPanel, "Network error");
        shop.socialBtnAndroid = Make("socialBtnAndroid", null, false);
        shop.socialBtnIOS = Make("socialBtnIOS", null, false);
    }
}
