/*
 * Switches between the home screen and the play UI, pausing with Time.timeScale 0 on game over. It
 * keeps the high score in PlayerPrefs under "highscore", reloads the active scene on a mouse click
 * while dead, and refreshes the score texts every frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public GameObject homeScreen;
    public GameObject UI;
    public Spawner spawner;
    public Transform player;
    public Animator anim;
    public GameObject[] eneimes;
    public GameObject[] coins;
    public playerMovment pm;
    public TMP_Text score_text;
    public TMP_Text high_score_text_t;
    public TMP_Text score_text_t;
    public bool dead = true;

    int highScore;

    public void GameOver()
    {
        UI.SetActive(false);
        dead = true;
        homeScreen.SetActive(true);
        Time.timeScale = 0;
        score_text.SetText(pm.CoinCount.ToString());
        // Because of >=, tying the high score also writes it back.
        if (pm.CoinCount >= highScore)
        {
            highScore = pm.CoinCount;
            /*saving it*/
            PlayerPrefs.SetInt("highscore", highScore);
        }
    }

    public void BackToGame()
    {
        UI.SetActive(true);
        dead = false;
        homeScreen.SetActive(false);
        Time.timeScale = 1;
        spawner.enabled = true;
        anim.enabled = true;
        // The player returns to the origin, and the previous CoinCount is displayed before it is
        // cleared.
        player.position = new Vector2(0f, 0f);
        score_text.SetText(pm.CoinCount.ToString());
        pm.CoinCount = 0;
        if (pm.CoinCount >= highScore)
        {
            highScore = pm.CoinCount;
            /*saving it*/
            PlayerPrefs.SetInt("highscore", highScore);
        }
    }

    private void Start()
    {
        // The stored high score is loaded before BackToGame so its comparison uses the saved value
        // rather than 0.
        highScore = PlayerPrefs.GetInt("highscore", 0);
        BackToGame();
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (dead == true)
            {
                // Time.timeScale is global and survives the reload. The reloaded scene's Start
                // calls BackToGame, which sets it back to 1.
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
        score_text.SetText(pm.CoinCount.ToString());
        score_text_t.SetText("score: " + pm.CoinCount.ToString());
        // Reads PlayerPrefs every frame, so this shows the saved value, not the highScore field.
        high_score_text_t.SetText("highscore: " + PlayerPrefs.GetInt("highscore", 0).ToString());
    }
}
