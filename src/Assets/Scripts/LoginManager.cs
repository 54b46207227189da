/*
 * Decides at startup whether to enter the Main scene or ask the player to sign up. Start resets ad
 * and ranking preferences, asks the server for the stored id's coin and best score through
 * UserInfoSetting, then loads Main after one second or opens the login panel after three.
 * OnClickJoinMain validates a typed id, stores it in PlayerPrefs, registers it, and clears it
 * again if registration fails. PlayerPrefs is the shared state: UserId, UserCoin and UserMaxScore
 * written here are read by ScoreManager and ShoppingManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using EasyMobile.Demo.BannerSection;

public class LoginManager : MonoBehaviour
{
    public Text alertTxt;
    public Text userIdTxt;
    public string userIdStr;
    public GameObject loginAlert;
    public GameObject NetWorkAlert;
    public GameObject LoginBtn;
    public GameObject UserAgreePanel;
    string UserAgreePanelURL;
    public Text GameAgreePanelTxt;
    /// <summary>
    /// Server client; UserInfoSetting replaces it with a new instance on every call, and
    /// InsertUserInfo uses whichever instance was set last.
    /// </summary>
    Zalranex_Http.ZalranexHttpCallServlet zalranex;

    void OnEnable()
    {
        // Shows a banner through the ad library's demo banner UI each time this object is enabled.
        DefaulBannerUI BannerDemoUI = new DefaulBannerUI();
        BannerDemoUI.ShowBanner();
    }

    // Start is called before the first frame update
    void Start()
    {

        // 현재 광고 시간 저장
        PlayerPrefs.SetInt("UserAdsTime", 3);
        //게임 원래대로 돌아올때 광고
        PlayerPrefs.SetInt("UserSeeAds", 0);

        zalranex = new Zalranex_Http.ZalranexHttpCallServlet();

        // 1 -> 랭킹보기 2 -> 캐릭터 고르기
        PlayerPrefs.SetInt("UserRakingPanel", 1);

        // 현재 아이디 있는지 check
        userIdStr = PlayerPrefs.GetString("UserId");

        GameAgreePanelTxt.text = LangGM.instance.GetLang14();
   
        // 서버에 아이디가 있는지 체크 -> 있으면 로그인 없으면 로그인 페이지
        bool UserInfoReturn = UserInfoSetting();
        // UserInfoSetting has already run; with no stored id it returns false without contacting
        // the server. If an id exists but the lookup fails, this branch does nothing; only a
        // SERVER_ERROR reply has raised the network alert.
        if (userIdStr.Length > 0)
        {
            if (UserInfoReturn)
            {
                StartCoroutine(LoadFirstLevel());
            }
            else
            {

            }
        }
        else
        {
            StartCoroutine(loginPanel());
        }
    }

    /// <summary>
    /// Prints the text between the first ':' and the next '&lt;' of the fetched page, e.g. "abc:
    /// x&lt;y" gives " x".
    /// </summary>
    IEnumerator getUserIp()
    {
        string strIp = string.Empty;
        WWW wwwForIp = new WWW("http://checkip.dyndns.org");
        if (wwwForIp == null) yield break;

        yield return wwwForIp;

        strIp = wwwForIp.text;
        strIp = strIp.Substring(strIp.IndexOf(":") + 1);
        strIp = strIp.Substring(0, strIp.IndexOf("<"));

        print(strIp);
    }

    /// <summary>
    /// Retry handler for the network alert: hides it, then repeats Start's lookup and branching.
    /// The lookup runs before UserId is reread, so both use the id already stored.
    /// </summary>
    void OnClickReStartBtn()
    {
        NetWorkAlert.SetActive(false);

        // 서버에 아이디가 있는지 체크 -> 있으면 로그인 없으면 로그인 페이지
        bool UserInfoReturn = UserInfoSetting();

        // 현재 아이디 있는지 check
        userIdStr = PlayerPrefs.GetString("UserId");

        if (userIdStr.Length > 0)
        {
            if (UserInfoReturn)
            {
                StartCoroutine(LoadFirstLevel());
            }
            else
            {

            }
        }
        else
        {
            StartCoroutine(loginPanel());
        }
    }

    /// <summary>
    /// After three seconds, shows the login alert, and also the agreement panel if no id is stored
    /// by then.
    /// </summary>
    IEnumerator loginPanel()
    {
        yield return new WaitForSeconds(3);

        if (PlayerPrefs.GetString("UserId") == string.Empty)
        {
            UserAgreePanel.SetActive(true);
        }
            loginAlert.SetActive(true);
    }

    IEnumerator LoadFirstLevel()
    {
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("Main");
    }

    /// <summary>
    /// Turns the login button back on two seconds after OnClickJoinMain disabled it.
    /// </summary>
    IEnumerator LoginBtnActive()
    {
        yield return new WaitForSeconds(2);
        LoginBtn.GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Checks run in order and the first failure sets alertTxt and returns: more than 20
    /// characters, fewer than 3, any listed special character, anything other than ASCII letters
    /// and digits, then the blocked-word check. E.g. "ab" fails on length and "ab_c" fails on the
    /// special-character check.
    /// </summary>
    public void OnClickJoinMain()
    {
        // 아이디 길이 체크
        if (userIdTxt.text.Length > 20)
        {
            alertTxt.text = LangGM.instance.GetLang7();
            return;
        }
        else
        {
            if (userIdTxt.text.Length < 3)
            {
                alertTxt.text = LangGM.instance.GetLang8();
                return;
            }
        }

        // 아이디 내용 체크
        bool CheckingSpecialTextResult = CheckingSpecialText(userIdTxt.text);

        if (CheckingSpecialTextResult)
        {
            alertTxt.text = LangGM.instance.GetLang9();
            return;
        }

        bool CheckEnglishNumberResult = CheckEnglishNumber(userIdTxt.text);

        if (!CheckEnglishNumberResult)
        {
            alertTxt.text = "Please Input English & Number ";
            return;
        }


        // 비속어 로 가입 불가능
        bool wordchkResult = LangGM.instance.wordchk(userIdTxt.text);

        if (wordchkResult)
        {
            alertTxt.text = "You can not use this ID";
            return;
        }
        else
        {
            // 아이디 생성 후 플레이폐이퍼 세팅
            PlayerPrefs.SetString("UserId", userIdTxt.text);
        }



        // The id is already in PlayerPrefs because InsertUserInfo reads it from there; every
        // failing branch below sets it back to empty.
        LoginBtn.GetComponent<Button>().interactable = false;
        StartCoroutine(LoginBtnActive());

        // OS check => "AN" 

        string insertMemberResult = InsertUserInfo();

        // "duplication" means the id is taken, "Y" means it was created, and any other reply is
        // handled as a network failure.
        if (insertMemberResult == "duplication")
        {
            alertTxt.text = "Duplicate ID.";
            PlayerPrefs.SetString("UserId", string.Empty);
        }
        else if(insertMemberResult == "Y")
        {
            alertTxt.text = string.Empty;


            // A new account starts with character 0, 80 coins and a best score of 0 before Main
            // loads.
            PlayerPrefs.SetInt("UserChar", 0);
            // 가입 축하 코인
            PlayerPrefs.SetInt("UserCoin", 80);
            // 로그인 시 전판 스코어 0
            PlayerPrefs.SetInt("UserMaxScore", 0);

            StartCoroutine(LoadFirstLevel());
        }
        else
        {
            PlayerPrefs.SetString("UserId", string.Empty);
            NetWorkAlert.SetActive(true);
        }


    }

    /// <summary>
    /// Returns true if the text has at least one character from the set, which includes underscore,
    /// quotes, slashes and brackets.
    /// </summary>
    public bool CheckingSpecialText(string txt)
    {
        string pattern = @"[~!@\#$%^&*\()\=+|\\/:;?""<>_']";
        Regex regex = new Regex(pattern);

        return regex.IsMatch(txt);
    }

    public bool CheckEnglishNumber(string letter)
    {
        // Needs at least one character, all ASCII digits or letters; an empty string returns
        // false.
        Regex checkEngabc = new Regex("^[0-9a-zA-Z]+$");
        bool isRegDone = checkEngabc.IsMatch(letter);
        if (isRegDone == false)
        {
            return false; //실패시
        }
        return true; //성공
    }

    public void GoToAgreeBtn()
    {

        PlayerPrefs.SetInt("UserAgreeInt", 1);
        UserAgreePanel.SetActive(false);
    }

    public void GoToAgreeBtnURL()
    {
        // The agreement page address comes from the language table.
        string UserAgreePanelURL = LangGM.instance.GetLang11();
        Application.OpenURL(UserAgreePanelURL);
    }

    /// <summary>
    /// Copies the server's coin and best score for the stored id into PlayerPrefs. Returns true
    /// only for a reply with exactly four comma-separated fields whose second and third parse as
    /// integers, e.g. "a,120,35,b" sets coin 120 and best 35. No stored id, SERVER_ERROR (which
    /// also shows the network alert), another field count or a parse failure all return false.
    /// </summary>
    public bool UserInfoSetting()
    {
        zalranex = new Zalranex_Http.ZalranexHttpCallServlet();

        // 서버추가
        string selectResult = string.Empty;
        // 저장된 유저 아이디가 있는지
        string UserIdStr = PlayerPrefs.GetString("UserId", string.Empty);
        if (UserIdStr != string.Empty)
        {
            selectResult = zalranex.MATHDUNK_selectUserInfo(PlayerPrefs.GetString("UserId", string.Empty), string.Empty);
            if(selectResult =="SERVER_ERROR")
            {
                NetWorkAlert.SetActive(true);
                return false;
            }

            try
            {
                string[] selectResultSplitArray = selectResult.Split(',');
                if (selectResultSplitArray.Length == 4)
                {
                    // selectResultSplitArray[1] -> coin ,selectResultSplitArray[2] -> 메인점수
                    PlayerPrefs.SetInt("UserCoin", int.Parse(selectResultSplitArray[1]));
                    PlayerPrefs.SetInt("UserMaxScore", int.Parse(selectResultSplitArray[2]));
                    return true;
                }
            }
            catch (Exception)
            {

            }
        }
        return false;
    }

    /// <summary>
    /// Registers the id now in PlayerPrefs with OS type "AN"; zalranex must already be set, as
    /// Start does.
    /// </summary>
    public string InsertUserInfo()
    {
        string phoneOsType = "AN";
        return zalranex.MATHDUNK_insertMemberInfo(PlayerPrefs.GetString("UserId"), string.Empty, phoneOsType);
    }




}
