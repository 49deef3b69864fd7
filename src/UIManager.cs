/*
 * Opens the game-over panel by activating it, and flips the pause flag of the object named Game
 * Manager.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public GameObject GameOverPanel;

    public void GameOver()
    {
        this.GameOverPanel.SetActive(true);
    }

    public void Pause()
    {
        GameManager gameManager = GameObject.Find("Game Manager").GetComponent<GameManager>();
        gameManager.Paused = !gameManager.Paused;
    }
}
