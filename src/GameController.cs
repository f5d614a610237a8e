/*
 * Central game-state hub that the other scripts call. It tracks score and health and writes them
 * to HUD text, and it shows or hides the popup text used by signs and doors. On game over or level
 * complete it switches the music, the main message and the buttons. Restart reloads the active
 * scene, and the next-level button loads the scene named "Level " plus a static counter.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    [SerializeField]
    private Text scoreText;
    [SerializeField]
    private Text healthText;
    [SerializeField]
    private Text mainText;
    [SerializeField]
    public Button popupText;
    [SerializeField]
    private Button bRestart;
    [SerializeField]
    private Button bNext;
    [SerializeField]
    private int health;

    [SerializeField]
    private AudioSource backgroundMusic;
    [SerializeField]
    private AudioSource gemPickup;
    [SerializeField]
    private AudioSource completeSound;
    [SerializeField]
    private AudioSource gameOverSound;
    [SerializeField]
    private AudioSource popSound;

    [SerializeField]
    private Transform enemyKilled;


    [SerializeField]
    private Player player;

    private int score;

    /// <summary>
    /// Because this is static, it persists across SceneManager.LoadScene. Starting at 1, the first
    /// Nextlevel call loads "Level 2".
    /// </summary>
    private static int level = 1;

    // Start is called before the first frame update
    void Start()
    {
        score = 0;
        UpdateScore();

        healthText.text = "Health : " + health;

        mainText.enabled = false;
        bRestart.gameObject.SetActive(false);
        bNext.gameObject.SetActive(false);
        popupText.gameObject.SetActive(false);
        backgroundMusic.gameObject.SetActive(true);
        gameOverSound.gameObject.SetActive(false);
    }

    public void AddScore(int scoreIn)
    {
        score += scoreIn;
        UpdateScore();
    }

    public int GetScore()
    {
        return score;
    }



    public void AddHealth()
    {
        // Health is capped at 3. At the cap the text is still refreshed, but nothing is added.
        if (health < 3)
        {
            health += 1;
          
        }
        healthText.text = "Health : " + health;
    }

    public void RemoveHealth()
    {
        health -= 1;

        healthText.text = "Health : " + health;

        // The game ends only when health reaches exactly zero.
        if (health == 0)
        {
            GameOver();
        }
    }

    public void GameOver()
    {
        popSound.Play();
        backgroundMusic.gameObject.SetActive(false);
        gameOverSound.gameObject.SetActive(true);
        popupText.gameObject.SetActive(false);
        mainText.enabled = true;
        mainText.text = "Game Over";
        // Destroy is deferred to the end of the frame, so the player's transform can still be read
        // on the next line for the kill-effect position.
        Destroy(player.gameObject);
        Instantiate(enemyKilled, player.transform.position, player.transform.rotation);
        bRestart.gameObject.SetActive(true);
    }

    public void LevelComplete()
    {
        completeSound.Play();
        popupText.gameObject.SetActive(false);
        mainText.enabled = true;
        mainText.text = "Level Complete!";
        // Zeroes the player's velocity and sets its complete flag, which Player and FeetScript
        // check to stop input.
        player.LevelComplete();
        bNext.gameObject.SetActive(true);
    }

    private void UpdateScore()
    {
        // Without this check, scenes lacking a score label would fail here; with it, score still
        // accumulates.
        if (scoreText != null)
        {
            scoreText.text = "Coins : " + score;
        }
    }

    public void GemCollision()
    {
     gemPickup.Play();
    }

    public void CherryCollision()
    {

    }

    public void SetText(string text, float x)
    {
        popupText.GetComponentInChildren<Text>().text = text;
        // x sets the popup width, and the height stays fixed at 30.
        popupText.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(x, 30);
        popupText.gameObject.SetActive(true);
    }

    public void HideText()
    {
        popupText.gameObject.SetActive(false);
    }

    public void RestartLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Nextlevel()
    {
        level += 1;
        Debug.Log(level);
        SceneManager.LoadScene("Level " + level);
    }
}
