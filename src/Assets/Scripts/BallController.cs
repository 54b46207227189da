/*
 * Settles a ball when it enters a trigger: the GameManager's good basket hides it, adds double or
 * single points according to ScoreManager's double-point state and starts the next round, while
 * the bad basket or the bottom collider hides it and ends the game.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        GameManager gameManager = GameManager.Instance;

        if (other.gameObject == gameManager.basket)
        {
            // 정답 바구니: 점수 후 다음 문제
            gameObject.SetActive(false);
            if (ScoreManager.Instance.isDoublePoint())
            {
                ScoreManager.Instance.AddDoublePoint();
            }
            else
            {
                ScoreManager.Instance.AddPoint();
            }
            TapButton.StartRound();
        }
        else if (other.gameObject == gameManager.basket_Bad || other == gameManager.bottomColl)
        {
            // 오답 바구니 또는 바닥: 게임 오버
            gameObject.SetActive(false);
            gameManager.GameOver();
        }
    }
}
