/*
 * Runs the in-game session: it tracks score and a six-round magazine, drives the pause, restart,
 * home and game-over screens, and stores the best score per mode in PlayerPrefs. While enabled it
 * subscribes to EventManager, so Fighter's killed and chance events reach GameOver and NeedChance.
 * A finished rewarded video leads back to Fighter through the increase-life event. Pausing, game
 * over and the chance offer all freeze play by setting Time.timeScale to 0.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GamePlay : MonoBehaviour
{

    GunController UserGun;
    public GameObject ARCameraObj;

    public GameObject PausePanel, GameOverPanel,RewardPanel;

    /// <summary>
    /// Static, so EnemyGenerator reads it too, and it keys the best score as "Best_" plus the mode.
    /// </summary>
    public static string mode = "Easy";

    public Text Message;

    int points;
    public Text Points, Best, FinalPoints, FinalBest;

    public GameObject ReloadText,ReloadAlert;

    public Image Bullets;
    int bullets = 6;

    /// <summary>
    /// Fighter raises PlayerKilled every frame while health is at or below zero, so this flag lets
    /// GameOver run only once.
    /// </summary>
    bool over=true;
    private void OnEnable()
    {
        EventManager.PlayerKilled += GameOver;
        EventManager.AddPoints += addPoints;
        EventManager.Chance += NeedChance;
    }

    private void OnDisable()
    {
        EventManager.PlayerKilled -= GameOver;
        EventManager.AddPoints -= addPoints;
        EventManager.Chance -= NeedChance;
    }
    // Start is called before the first frame update
    void Start()
    {
        SoundSettings.BGSound.volume = 0.5f;
        UserGun = ARCameraObj.GetComponentInChildren<GunController>();
        
        Best.text = PlayerPrefs.GetInt("Best_" + mode, 0) + "";
    }

    // Update is called once per frame
    void Update()
    {
        // This key path fires without spending a bullet or playing the fire sound.
        if (Input.GetKey(KeyCode.F))
        {
            UserGun.FireGun();
        }

        // Checking ReloadText starts the blinking loop once per empty magazine instead of every
        // frame.
        if (bullets == 0&&!ReloadText.activeInHierarchy)
        {
            ReloadText.SetActive(true);
            Invoke("ShowReloadAlert",0f);
        }

        // Six rounds give 0.996, a nearly full bar, and each shot removes about a sixth.
        Bullets.fillAmount = bullets * 0.166f;
    }
    public void FireAction()
    {
        if (bullets > 0)
        {
            bullets--;
            UserGun.FireGun();
            SoundSettings.FireSound.Play();
        }
        else
        {
            SoundSettings.EmptySound.Play();
        }
    }

    public void PauseGame()
    {
        SoundSettings.BeepSound.Play();
        Time.timeScale = 0;
        PausePanel.SetActive(true);
    }

    public void ResumeGame()
    {
        SoundSettings.BeepSound.Play();
        Time.timeScale = 1;
        PausePanel.SetActive(false);
    }

    public void RestartGame()
    {
        SoundSettings.BeepSound.Play();
        Time.timeScale = 1;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        Ads_Script.RestartAds = true;
        Ads_Script.current.ShowFullScreenAd();
    }

    public void GoToHome()
    {
        SoundSettings.BeepSound.Play();
        Time.timeScale = 1;
        SceneManager.LoadScene("HomeScene");
        Ads_Script.current.ShowFullScreenAd();
    }

    void GameOver()
    {
        if (over)
        {
            over = false;
            Time.timeScale = 0;
            FinalPoints.text = points + "";
            // Only a higher score overwrites the stored best, which is then read back for display.
            if (PlayerPrefs.GetInt("Best_"+mode, 0) < points)
            {
                PlayerPrefs.SetInt("Best_" + mode, points);
            }
            FinalBest.text = PlayerPrefs.GetInt("Best_"+mode, 0) + "";
            GameOverPanel.SetActive(true);
            Ads_Script.current.ShowFullScreenAd();

        }
    }

    void addPoints()
    {
        points += 20;
        Points.text = points + "";
    }

    public void Reloaded()
    {
        CancelInvoke("ShowReloadAlert");
        CancelInvoke("hideReloadAlert");
        ReloadText.SetActive(false);
        ReloadAlert.SetActive(false);
        bullets = 6;
        SoundSettings.ReloadSound.Play();
    }
    /// <summary>
    /// ShowReloadAlert and hideReloadAlert schedule each other every 0.25 seconds, so the alert
    /// blinks until Reloaded cancels both.
    /// </summary>
    void ShowReloadAlert()
    {
        ReloadAlert.SetActive(true);
        Invoke("hideReloadAlert", 0.25f);
    }

    void hideReloadAlert()
    {
        ReloadAlert.SetActive(false);
        Invoke("ShowReloadAlert", 0.25f);
    }

    /// <summary>
    /// Fighter has already set Time.timeScale to 0 before raising Chance, so play stays frozen
    /// while this panel is shown.
    /// </summary>
    void NeedChance()
    {
        RewardPanel.SetActive(true);
    }

    public void rewardedEvent(bool isdone)
    {
        if (isdone)
		{
            RewardVideoAd();
        }
        // Unsubscribing after each callback keeps a later watchVideoAd from adding a second
        // handler.
        GoogleMobileAdsDemoScript.VideoDone -= rewardedEvent;
    }
    public void watchVideoAd()
	{
        SoundSettings.BeepSound.Play();
        if (Ads_Script.current.canShowRewardedVideoAd())
        {
            
            
            GoogleMobileAdsDemoScript.VideoDone += rewardedEvent;
            Ads_Script.current.ShowRewardedVideoAd();
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("VidoeAd");
        }
        else
        {
            Message.gameObject.SetActive(true);
            Message.text = "No Promotion Available Right Now. Check Your Internet Connection";
        }
        
	}

    public void RewardVideoAd()
    {
        RewardPanel.SetActive(false);
        // Raises IncreaseLife, and Fighter's AddSumLife adds 100 health, resets time scale to 1
        // and re-arms its chance flag.
        EventManager.PerformActionEvents(4);
    }

    public void CancelVideo()
    {
        SoundSettings.BeepSound.Play();
        RewardPanel.SetActive(false);
        // Resumes play without adding health, and Fighter's chance flag stays cleared.
        Time.timeScale = 1;
    }

    
}
