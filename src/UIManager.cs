using UnityEngine;

public class UIManager : MonoBehaviour
{
    public GameObject GameOverPanel;

    public void GameOver()
    {
        this.GameOverPanel.SetActive(true);
    }
}
