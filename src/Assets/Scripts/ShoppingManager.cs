/*
 * Runs a shop of nine items numbered 0 to 8, each with a label and a selection image found by name
 * under two panels. Start marks every item number the server returns in a '|'-separated list as
 * owned by setting its label to "OK", and shows the image of the saved UserNowItem. Choosing an
 * owned item, or item 0, makes its image the only one shown and saves it as UserNowItem. Items 1,
 * 2, 6, 7 and 8 unlock through a rewarded ad that rewardComplete handles, and items 3, 4 and 5
 * cost 100 coins.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using EasyMobile;

public class ShoppingManager : MonoBehaviour
{
    #region 도입
   /// <summary>
   /// Set in Awake, so it refers to the most recently awakened shop.
   /// </summary>
   public static ShoppingManager Instance { get; set; }

    // select item
    public GameObject SelectItemPanel;
    /// <summary>
    /// Parent of children named "Item" plus a number, each holding an "ItemTxt" label whose text
    /// "OK" marks the item as owned.
    /// </summary>
    public GameObject Panel_Content;

    // 코인
    public Text userCoinTxt;

    /// <summary>
    /// SelectItemN treats item N as owned when itemTxt_N reads "OK"; getServerDataToItems and
    /// rewardComplete write labels by name under Panel_Content instead.
    /// </summary>
    public Text itemTxt_0;
    public Text itemTxt_1;
    public Text itemTxt_2;
    public Text itemTxt_3;
    public Text itemTxt_4;
    public Text itemTxt_5;
    public Text itemTxt_6;
    public Text itemTxt_7;
    public Text itemTxt_8;

    // bool
    public bool isRewardComplete;
    /// <summary>
    /// Item number as a string, set just before a rewarded ad is shown and read by rewardComplete
    /// to know which item to grant.
    /// </summary>
    public string currentSelectedItem;


    // server select data 
    public string[] data;

    // 20.06.17 plugin change test
    public GameObject socialBtnAndroid;
    public GameObject socialBtnIOS;


   // 00.07.09 network error check
   public GameObject networkErrorPanel;


    private void Awake()
    {
        Instance = this;
    }
    #endregion

    /// <summary>
    /// Listens for rewarded-ad completion only while enabled; OnDisable removes the handler.
    /// </summary>
    void OnEnable()
    {
        Advertising.RewardedAdCompleted += rewardComplete;
    }

    void OnDisable()
    {
        Advertising.RewardedAdCompleted -= rewardComplete;
    }
    
    // Start is called before the first frame update
    void Start()
    {

        #region(bannerAds, setItem, currentItemSelect) 도입

        // Starts loading a rewarded ad early so one can be ready when a locked item is tapped.
        if (!Advertising.IsRewardedAdReady())
        {
            Advertising.LoadRewardedAd();
        }

        // Default Select Item
        int getSelectItem = PlayerPrefs.GetInt("UserNowItem",0);

        // Shows the saved selection image; without a saved value this is item 0.
        SelectItemPanel.transform.Find("Item" + (getSelectItem) + "Img").gameObject.SetActive(true);

        #endregion

        #region(userCoinSetting, userItemInfoSetting) 도입
        // coin setting
        Zalranex_Http.ZalranexHttpCallServlet zalranex = new Zalranex_Http.ZalranexHttpCallServlet();
        // The coin label uses the PlayerPrefs value, not a server value.
        userCoinTxt.text = "coin : " + PlayerPrefs.GetInt("UserCoin") + "";

        // user item info
        string selectResult = zalranex.MATHDUNK_selectUserItemInfo(PlayerPrefs.GetString("UserId",string.Empty));

        // On SERVER_ERROR the network panel opens and no label is marked as owned.
        if(selectResult == "SERVER_ERROR")
        {
            networkErrorPanel.SetActive(true);
        }
        else
        {
            // E.g. a reply of "1|3" marks Item1 and Item3 as owned.
            data = selectResult.Split('|');

            // item 확인여부 ok, default 는 선택해서 줘야함
            getServerDataToItems();
        }
        #endregion

    }


    /// <summary>
    /// Each entry is used as-is in the child name, so "3" targets Item3's label.
    /// </summary>
    public void getServerDataToItems()
    {
        foreach(string item in data)
        {
            Panel_Content.transform.Find("Item" + item).gameObject.transform.Find("ItemTxt").GetComponent<Text>().text = "OK";
        }
    }

    /// <summary>
    /// Loads Main after a one-second delay.
    /// </summary>
    public void reTurnToGame()
    {
        StartCoroutine(LoadFirstLevel());
    }

    IEnumerator LoadFirstLevel()
    {
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Runs when a rewarded ad finishes and grants the item in currentSelectedItem. It registers
    /// the item on the server first; only if the reply is not SERVER_ERROR does it mark the label
    /// "OK", save the item as UserNowItem and make its image the only one shown. A SERVER_ERROR
    /// reply opens the network panel and grants nothing, and no work is done when SelectItemPanel
    /// is null.
    /// </summary>
    public void rewardComplete()
    {

        if (SelectItemPanel != null)
        {
            Zalranex_Http.ZalranexHttpCallServlet zalranex = new Zalranex_Http.ZalranexHttpCallServlet();
            string result = zalranex.MATHDUNK_insertUserCharacter(PlayerPrefs.GetString("UserId"), currentSelectedItem,string.Empty);
            
            if(result != "SERVER_ERROR")
            {
                Panel_Content.transform.Find("Item" + (currentSelectedItem)).gameObject.transform.Find("ItemTxt").GetComponent<Text>().text = "OK";
                PlayerPrefs.SetInt("UserNowItem", int.Parse(currentSelectedItem));

                // Hides all nine selection images so exactly one is visible after the next line.
                for (int temp = 0; temp <= 8; temp++)
                {
                    SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
                }

                SelectItemPanel.transform.Find("Item" + (currentSelectedItem) + "Img").gameObject.SetActive(true);               
            }
            else
            {
                networkErrorPanel.SetActive(true);
            }          
        }
    }

    /// <summary>
    /// Item 0 needs no ownership check and can always be selected.
    /// </summary>
    public void SelectItem0()
    {
        // Same hide-all-then-show-one step used by every SelectItem method.
        for (int temp = 0; temp <= 8; temp++)
        {
            SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
        }

        SelectItemPanel.transform.Find("Item0Img").gameObject.SetActive(true);
        PlayerPrefs.SetInt("UserNowItem",0);
    }

    /// <summary>
    /// Owned: select it. Not owned: show a rewarded ad if one is ready and remember item 1 for
    /// rewardComplete; if none is ready, only start loading one, so the player must tap again.
    /// </summary>
    public void SelectItem1()
    {
        if (itemTxt_1.text == "OK")
        {

            for (int temp = 0; temp <= 8; temp++)
            {
                SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
            }

            SelectItemPanel.transform.Find("Item1Img").gameObject.SetActive(true);
            PlayerPrefs.SetInt("UserNowItem", 1);
        }
        else
        {
            // ad play
            if (Advertising.IsRewardedAdReady())
            {
                currentSelectedItem = "1";
                Advertising.ShowRewardedAd();
            }
            else
            {
                Advertising.LoadRewardedAd();
            }
        }
    }

    /// <summary>
    /// Same ad unlock flow as SelectItem1, for item 2.
    /// </summary>
    public void SelectItem2()
    {
        if(itemTxt_2.text == "OK")
        {
            for (int temp = 0; temp <= 8; temp++)
            {
                SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
            }

            SelectItemPanel.transform.Find("Item2Img").gameObject.SetActive(true);
            PlayerPrefs.SetInt("UserNowItem", 2);
        }
        else
        {
            if (Advertising.IsRewardedAdReady())
            {
                currentSelectedItem = "2";
                Advertising.ShowRewardedAd();
            }
            else
            {
                Advertising.LoadRewardedAd();
            }
        }
    }

    /// <summary>
    /// Buys item 3 for 100 coins when it is not owned. E.g. with 150 coins the remainder is 50 and
    /// the purchase goes ahead; with 80 it is -20 and the tap does nothing. The server records the
    /// item, then the new coin total, and local coins, label and selection change only when neither
    /// reply is SERVER_ERROR.
    /// </summary>
    public void SelectItem3()
    {
        if (itemTxt_3.text == "OK")
        {
            for (int temp = 0; temp <= 8; temp++)
            {
                SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
            }

            SelectItemPanel.transform.Find("Item3Img").gameObject.SetActive(true);
            PlayerPrefs.SetInt("UserNowItem", 3);
        }
        else
        {
                int userCurrentCoin = PlayerPrefs.GetInt("UserCoin");
                int itemDeleteCoin = 100;
                int userCurrentTotalCoin = userCurrentCoin - itemDeleteCoin;

                // coin is enough
                if (userCurrentTotalCoin >= 0)
                {
                // 서버 처리
                Zalranex_Http.ZalranexHttpCallServlet zalranex = new Zalranex_Http.ZalranexHttpCallServlet();
                string result = zalranex.MATHDUNK_insertUserCharacter(PlayerPrefs.GetString("UserId"), "3",string.Empty);

                if(result != "SERVER_ERROR")
                {
                    // The reduced total is sent as a string, e.g. "50".
                    string resultTwo = zalranex.MATHDUNK_updateCoinInfo(PlayerPrefs.GetString("UserId"), userCurrentTotalCoin + "",string.Empty);

                    if (resultTwo != "SERVER_ERROR")
                    {
                        PlayerPrefs.SetInt("UserCoin", userCurrentTotalCoin);
                        userCoinTxt.text = "coin : " + userCurrentTotalCoin + "";
                        itemTxt_3.text = "OK";

                        PlayerPrefs.SetInt("UserNowItem", 3);

                        for (int temp = 0; temp <= 8; temp++)
                        {
                            SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
                        }

                        SelectItemPanel.transform.Find("Item3Img").gameObject.SetActive(true);
                    }
                    else
                    {
                        networkErrorPanel.SetActive(true);
                    }
                }
                else
                {
                    networkErrorPanel.SetActive(true);
                }
               }
        }
    }

    /// <summary>
    /// Same 100-coin purchase flow as SelectItem3, for item 4.
    /// </summary>
    public void SelectItem4()
    {
        if (itemTxt_4.text == "OK")
        {
            for (int temp = 0; temp <= 8; temp++)
            {
                SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
            }

            SelectItemPanel.transform.Find("Item4Img").gameObject.SetActive(true);
            PlayerPrefs.SetInt("UserNowItem", 4);
        }
        else
        {
            int userCurrentCoin = PlayerPrefs.GetInt("UserCoin");
            int itemDeleteCoin = 100;
            int userCurrentTotalCoin = userCurrentCoin - itemDeleteCoin;

            // coin is enough
            if (userCurrentTotalCoin >= 0)
            {
                Zalranex_Http.ZalranexHttpCallServlet zalranex = new Zalranex_Http.ZalranexHttpCallServlet();
                string result = zalranex.MATHDUNK_insertUserCharacter(PlayerPrefs.GetString("UserId"), "4",string.Empty);

                if (result != "SERVER_ERROR")
                {
                    string resultTwo = zalranex.MATHDUNK_updateCoinInfo(PlayerPrefs.GetString("UserId"), userCurrentTotalCoin + "",string.Empty);

                    if (resultTwo != "SERVER_ERROR")
                    {
                        PlayerPrefs.SetInt("UserCoin", userCurrentTotalCoin);
                        userCoinTxt.text = "coin : " + userCurrentTotalCoin + "";
                        itemTxt_4.text = "OK";

                        PlayerPrefs.SetInt("UserNowItem", 4);

                        for (int temp = 0; temp <= 8; temp++)
                        {
                            SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
                        }
                        SelectItemPanel.transform.Find("Item4Img").gameObject.SetActive(true);
                    }
                    else
                    {
                        networkErrorPanel.SetActive(true);
                    }
                    }
                else
                {
                    networkErrorPanel.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Same 100-coin purchase flow as SelectItem3, for item 5.
    /// </summary>
    public void SelectItem5()
    {
        if (itemTxt_5.text == "OK")
        {
            for (int temp = 0; temp <= 8; temp++)
            {
                SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
            }

            SelectItemPanel.transform.Find("Item5Img").gameObject.SetActive(true);
            PlayerPrefs.SetInt("UserNowItem", 5);
        }
        else
        {
            int userCurrentCoin = PlayerPrefs.GetInt("UserCoin");
            int itemDeleteCoin = 100;
            int userCurrentTotalCoin = userCurrentCoin - itemDeleteCoin;

            // coin is enough
            if (userCurrentTotalCoin >= 0)
            {
                Zalranex_Http.ZalranexHttpCallServlet zalranex = new Zalranex_Http.ZalranexHttpCallServlet();
                string result = zalranex.MATHDUNK_insertUserCharacter(PlayerPrefs.GetString("UserId"), "5",string.Empty);

                if (result != "SERVER_ERROR")
                {
                    string resultTwo = zalranex.MATHDUNK_updateCoinInfo(PlayerPrefs.GetString("UserId"), userCurrentTotalCoin + "",string.Empty);

                    if (resultTwo != "SERVER_ERROR")
                    {
                        PlayerPrefs.SetInt("UserCoin", userCurrentTotalCoin);
                        userCoinTxt.text = "coin : " + userCurrentTotalCoin + "";
                        itemTxt_5.text = "OK";

                        PlayerPrefs.SetInt("UserNowItem", 5);

                        for (int temp = 0; temp <= 8; temp++)
                        {
                            SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
                        }
                        SelectItemPanel.transform.Find("Item5Img").gameObject.SetActive(true);
                    }
                    else
                    {
                        networkErrorPanel.SetActive(true);
                    }
                }
                else
                {
                    networkErrorPanel.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Same ad unlock flow as SelectItem1, for item 6.
    /// </summary>
    public void SelectItem6()
    {
        if (itemTxt_6.text == "OK")
        {
            for (int temp = 0; temp <= 8; temp++)
            {
                SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
            }

            SelectItemPanel.transform.Find("Item6Img").gameObject.SetActive(true);
            PlayerPrefs.SetInt("UserNowItem", 6);
        }
        else
        {
            if (Advertising.IsRewardedAdReady())
            {
                currentSelectedItem = "6";
                Advertising.ShowRewardedAd();
            }
            else
            {
                Advertising.LoadRewardedAd();
            }
        }
    }

    /// <summary>
    /// Same ad unlock flow as SelectItem1, for item 7.
    /// </summary>
    public void SelectItem7()
    {
        if (itemTxt_7.text == "OK")
        {
            for (int temp = 0; temp <= 8; temp++)
            {
                SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
            }

            SelectItemPanel.transform.Find("Item7Img").gameObject.SetActive(true);
            PlayerPrefs.SetInt("UserNowItem", 7);
        }
        else
        {
            if (Advertising.IsRewardedAdReady())
            {
                currentSelectedItem = "7";
                Advertising.ShowRewardedAd();
            }
            else
            {
                Advertising.LoadRewardedAd();
            }
        }
    }

    /// <summary>
    /// Same ad unlock flow as SelectItem1, for item 8.
    /// </summary>
    public void SelectItem8()
    {
        if (itemTxt_8.text == "OK")
        {
            for (int temp = 0; temp <= 8; temp++)
            {
                SelectItemPanel.transform.Find("Item" + temp + "Img").gameObject.SetActive(false);
            }

            SelectItemPanel.transform.Find("Item8Img").gameObject.SetActive(true);
            PlayerPrefs.SetInt("UserNowItem", 8);
        }
        else
        {
            if (Advertising.IsRewardedAdReady())
            {
                currentSelectedItem = "8";
                Advertising.ShowRewardedAd();
            }
            else
            {
                Advertising.LoadRewardedAd();
            }
        }
    }
}
