/*
 * Drives the main menu scene. It sets default preferences, unlocks level buttons from saved
 * progress, and moves between the main, modes, level selection, settings and loading panels. It
 * stores the chosen level in the static currentLevel before loading the game scene, where
 * GameManager reads it. Gun browsing sets a price that BuyGun later charges against saved coins.
 * The Sound and Sound1 preferences it toggles are also read by GameManager and by Start here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Mainmainu : MonoBehaviour
{
    /// <summary>
    /// Static, so the value survives scene loads and is read by GameManager. Level numbers start at
    /// 1.
    /// </summary>
    public static int currentLevel = 1;
    public static int SelectedGun;
    public static Mainmainu instance;
    public GameObject mainPanel, LevelSelectionPanel, SettingsPanel, QuitPanal,loadingPanel,Modespanal;
    public static bool Dinogen;
    float num;
    public Button[] LevelsButton;
    public Sprite SoundOn, SoundOff;
    public GameObject SoundBtn;
    public Sprite musicOn;
    public Sprite musicOff;
    public GameObject musicbtn;
    public int GunActive;
    private int Price;
    public Text GunPrice, TotalCoins;
    AudioSource bgmusic;
    void Start()
    {
        bgmusic = GetComponent<AudioSource>();
        QuitPanal.SetActive(false);
        instance = this;
        SelectedGun = 0;
        Time.timeScale = 1f;
        GunActive = 0;
        // Both keys are created together on first run, so only Sound is checked for their
        // presence.
        if (!PlayerPrefs.HasKey("Sound"))
        {
            PlayerPrefs.SetInt("Sound", 1);
            PlayerPrefs.SetInt("Sound1", 1);
        }
        // Start picks both button sprites and the music mute from Sound alone, while the music
        // method toggles Sound1.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            musicbtn.GetComponent<Image>().sprite = musicOff;
            SoundBtn.GetComponent<Image>().sprite = SoundOff;
            bgmusic.mute = true;
        }
        else
        {
            SoundBtn.GetComponent<Image>().sprite = SoundOn;
            musicbtn.GetComponent<Image>().sprite = musicOn;
            bgmusic.mute = false;
        }
        if (!PlayerPrefs.HasKey("LevelsCompleted"))
        {
            PlayerPrefs.SetInt("LevelsCompleted", 0);
        }
        // Button i becomes interactable when the completed count is at least i. With 0 completed
        // only the first button is open, and with 2 completed buttons 0, 1 and 2 are open.
        for (int i = 0; i < LevelsButton.Length; i++)
        {
            if (PlayerPrefs.GetInt("LevelsCompleted") >= i)
                LevelsButton[i].interactable = true;
            else
                LevelsButton[i].interactable = false;
        }
        Dinogen = false;
        // isNext is set by GameManager.next, so returning from a finished level opens straight to
        // level selection.
        if (GameManager.isNext)
        {
            mainPanel.SetActive(false);
            LevelSelectionPanel.SetActive(true);
            loadingPanel.SetActive(false);
        }
        else
        {
            mainPanel.SetActive(true);
            LevelSelectionPanel.SetActive(false);
            Modespanal.SetActive(false);
            loadingPanel.SetActive(false);
        }
        AdsManager.Instance.ShowBannerAtTop();
    }
    private void Update()
    {
        // Seeds 100 coins the first time any frame runs without the key.
        if (!PlayerPrefs.HasKey("TotalCoins"))
        {
            PlayerPrefs.SetInt("TotalCoins", 100);
        }
        GunPrice.text = PlayerPrefs.GetInt("GunValue").ToString();
        TotalCoins.text = PlayerPrefs.GetInt("TotalCoins").ToString();
        if (GunActive == 0)
        {
         
        }
        else if ((GunActive == 1) && PlayerPrefs.GetInt("Gun1") == 1 || (GunActive == 2) && PlayerPrefs.GetInt("Gun2") == 1 || (GunActive == 3 ) && PlayerPrefs.GetInt("Gun3") == 1 || (GunActive == 4) && PlayerPrefs.GetInt("Gun4") == 1 || (GunActive == 5) && PlayerPrefs.GetInt("Gun5") == 1)
        {
           
        }

    }
    /// <summary>
    /// Price comes only from GunSelectBtn, so it is 0 until a direction button is pressed. The
    /// purchase then costs nothing. Coins are deducted before the gun flag is written, and nothing
    /// happens when coins fall short.
    /// </summary>
    public void BuyGun()
    {
        if (PlayerPrefs.GetInt("TotalCoins") >= Price)
        {
            PlayerPrefs.SetInt("TotalCoins", PlayerPrefs.GetInt("TotalCoins") - Price);
            if (instance.GunActive == 0)
            {
                PlayerPrefs.SetInt("Gun0", 1);
            }
            else if (instance.GunActive == 1)
            {
                PlayerPrefs.SetInt("Gun1", 1);
            }
           else if (instance.GunActive == 2)
            {
                PlayerPrefs.SetInt("Gun2", 1);
            }
            else if (instance.GunActive == 3)
            {
                PlayerPrefs.SetInt("Gun3", 1);
            }
            else if (instance.GunActive == 4)
            {
                PlayerPrefs.SetInt("Gun4", 1);
            }
            else if (instance.GunActive == 5)
            {
                PlayerPrefs.SetInt("Gun5", 1);
            }
        }
    }

    public void GunSelectBtn(string direction)
    {
        if (direction == "Prev")
        {
            // The index is clamped to 0–5, so Prev at 0 and Next at 5 leave it unchanged.
            GunActive = System.Math.Max(GunActive - 1, 0);
        }
        else if (direction == "Next")
        {
            GunActive = System.Math.Min(GunActive + 1, 5);
        }
        // Price is 200 per index step, so gun 3 costs 600. The price is also saved as GunValue,
        // which Update shows.
        Price = 200 * GunActive;
        PlayerPrefs.SetInt("GunValue", Price);
    }
    public void RewardedVideo()
    {
        AdsManager.Instance.ShowUnityRewardedAdd();
    }
    /// <summary>
    /// Flips the Sound preference that GameManager.SoundManager checks every frame to mute all
    /// audio in gameplay.
    /// </summary>
    public void SoundsFtn()
    {
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            PlayerPrefs.SetInt("Sound", 1);
            SoundBtn.GetComponent<Image>().sprite = SoundOn;
        }
        else
        {
            PlayerPrefs.SetInt("Sound", 0);
            SoundBtn.GetComponent<Image>().sprite = SoundOff;
        }
    }
    public void music()
    {

        // Toggles Sound1 and mutes only this object's background music source.
        if (PlayerPrefs.GetInt("Sound1") == 0)
        {
            PlayerPrefs.SetInt("Sound1", 1);
            bgmusic.mute = false;
            musicbtn.GetComponent<Image>().sprite = musicOn;
        }
        else
        {
            PlayerPrefs.SetInt("Sound1", 0);
            bgmusic.mute = true;
            musicbtn.GetComponent<Image>().sprite = musicOff;
        }
    }
    public void Settings()
    {
        SettingsPanel.SetActive(true);
    }
    /// <summary>
    /// Advances from the main panel to the modes panel only when the main panel is showing.
    /// playMain then advances from modes to level selection.
    /// </summary>
    public void play()
    {
        if (mainPanel.activeSelf == true)
        {
            Modespanal.SetActive(true);
            mainPanel.SetActive(false);
        }
    }
    public void playMain()
    {
        if(Modespanal.activeSelf == true)
        {
            LevelSelectionPanel.SetActive(true);
            Modespanal.SetActive(false);
        }
    }
    public void levelselection(int levelopen)
    {
        // currentLevel must be set before the game scene loads, because GameManager reads it in
        // Awake.
        currentLevel = levelopen;
        Loading();
        // The short delay leaves a frame for the loading panel shown by Loading to appear before
        // the scene switch.
        Invoke("LoadNewScene", 0.01f);
        AdsManager.Instance.Level_Selection_Admob_Unity_CB();
    }

    void LoadNewScene()
    {
        Application.LoadLevel(2);
    }
    public void Quit()
    {
        QuitPanal.SetActive(true);
    }
    public void Rateus()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.game");
    }
    public void PrivacyPolicy()
    {
        Application.OpenURL("https://studio.example/");
    }
    public void more()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000&hl=en");
    }
    /// <summary>
    /// Ends the running process at once, without Unity's normal application shutdown.
    /// </summary>
    public void YasQuit()
    {
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }
    public void NoQuit()
    {
        AdsManager.Instance.Level_Exit_CB_Unity_Admob();
        QuitPanal.SetActive(false);
    }
    /// <summary>
    /// Steps back one panel, checking level selection first, then modes, then settings.
    /// </summary>
    public void Back()
    {
        if (LevelSelectionPanel.activeSelf == true)
        {
            LevelSelectionPanel.SetActive(false);
            Modespanal.SetActive(true);
        }
        else if (Modespanal.activeSelf == true)
        {
            Modespanal.SetActive(false);
            mainPanel.SetActive(true);
        }
        else if (SettingsPanel.activeSelf == true)
        {
            SettingsPanel.SetActive(false);
            mainPanel.SetActive(true);
            AdsManager.Instance.ShowInterstitial();
        }
    }
    void Loading()
    {
        mainPanel.SetActive(false);
        LevelSelectionPanel.SetActive(false);
        Modespanal.SetActive(false);
        loadingPanel.SetActive(true);
    }
}
