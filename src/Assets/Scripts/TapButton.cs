/*
 * The first tap marks the game tapped and started and starts a round; while isTap stays true,
 * further taps return at once. A round moves both baskets and starts GameManager's warning-object
 * coroutine.
 */
using UnityEngine;

public class TapButton : MonoBehaviour
{
    // 첫 탭: 게임 시작
    public void OnClickTap()
    {
        if (GameManager.Instance.isTap)
        {
            return;
        }
        GameManager.Instance.isTap = true;
        GameManager.Instance.isStartGame = true;
        StartRound();
    }

    // 바구니 위치, 문제, 공 발사
    public static void StartRound()
    {
        GameManager gameManager = GameManager.Instance;
        gameManager.ChangeBasketPosition();
        gameManager.ChangeBasketPosition_Bad();
        gameManager.StartCoroutine(gameManager.ChangeWarningObjectPos());
    }
}
