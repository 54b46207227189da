/*
 * Keeps the running and best score, reachable through the static Instance that Awake sets. Start
 * resumes the saved score only when UserSeeAds is 1 and otherwise starts at 0. Every change saves
 * UserNowScore, raises UserMaxScore when it is beaten, and refreshes both labels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public static ScoreManager Instance { get; private set; }

    public Text scoreText;
    public Text bestScoreText;
    private int scoreValue;
    private int bestScoreValue;
    public Text doublePointTxt;

    private void Awake()
    {
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if(PlayerPrefs.GetInt("UserSeeAds") == 1)
        {
            scoreValue = PlayerPrefs.GetInt("UserNowScore");
        }
        else
        {
            scoreValue = 0;
        }
       
        bestScoreValue = PlayerPrefs.GetInt("UserMaxScore");
        
        UpdateScoreCount();
        UpdateBestScore();
    }


    public void AddPoint()
    {
        scoreValue ++;
        UpdateScoreCount();
        UpdateBestScore();
    }

    /// <summary>
    /// Adds two points and shows the double-point label for one second.
    /// </summary>
    public void AddDoublePoint()
    {
        doublePointTxt.gameObject.SetActive(true);
        StartCoroutine(doubleScorePanel());

        scoreValue += 2;
        UpdateScoreCount();
        UpdateBestScore();
    }

    IEnumerator doubleScorePanel()
    {
        yield return new WaitForSeconds(1);
        doublePointTxt.gameObject.SetActive(false);
    }

    public int getCurrentPoint()
    {
        return scoreValue;
    }

    private void UpdateScoreCount()
    {
        // Saving on every change lets a later Start resume this score when UserSeeAds is 1.
        PlayerPrefs.SetInt("UserNowScore", scoreValue);
        scoreText.text = scoreValue.ToString();
    }

    private void UpdateBestScore()
    {
        if( scoreValue > bestScoreValue)
        {
            bestScoreValue = scoreValue;
            PlayerPrefs.SetInt("UserMaxScore",bestScoreValue);
        }
        bestScoreText.text = $"BEST SCORE: {bestScoreValue}";
    }

    /// <summary>
    /// True for positive multiples of 5, e.g. 5 or 10; 0 and 7 give false.
    /// </summary>
    public bool isDoublePoint()
    {
        if(scoreValue %5 == 0)
        {
            if(scoreValue == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            return false;
        }
    }
}
