/*
 * Runs one gameplay level, chosen by the level number that Mainmainu stores in a static field.
 * Awake activates that level's objects and moves the player to the level's spawn marker. Start
 * sets the score target and shows the opening instruction panel for the level. Every frame, Update
 * applies the sound setting, refreshes the counters and checks the trigger flags that
 * trigerpartical sets through the static instance. Once the score reaches the target, it records
 * progress and, after a delay, shows the complete panel and freezes time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    GameObject levelsParent;
    public GameObject level;
    public GameObject levels;
    public Transform PlayerPos;
    public static GameManager instance;
    public static bool isNext;
    private int DinoToKill;
    private bool isLevelComplete, isLevelFailed;
    private bool CallOnce;
    public GameObject completePanel, FailPanel, Pusepanal,DinoContPanal,instractionpanal,instractionpanal1, instractionpanal2, instractionpanal3, instractionpanal4;
    public Text DinoCount, Coins;
    public List<AudioSource> RFPSAS = new List<AudioSource>();
    public int score;
    public GameObject[] doors;
    public bool PARTICAL;
    public bool entercol;
    public bool triger;
    void Awake()
    {
        // Levels are numbered from 1 and children from 0, so level 3 uses child index 2 in both
        // the level and levels hierarchies.
        levelsParent =  level.transform.GetChild(Mainmainu.currentLevel - 1).gameObject;
        levelsParent.SetActive(false);
        // This child is activated before the tag search below. FindGameObjectWithTag only returns
        // active objects, so a PlayerPos marker inside this child can only be found once it is
        // active.
        levels.transform.GetChild(Mainmainu.currentLevel - 1).gameObject.SetActive(true);
        PlayerPos.transform.parent.position = GameObject.FindGameObjectWithTag("PlayerPos").transform.position;
        PlayerPos.transform.parent.rotation = GameObject.FindGameObjectWithTag("PlayerPos").transform.rotation;
    }
    void Start()
    {
        triger = PARTICAL = entercol =  false;
        // Puts doors[5] 2.5 units above the first child of the active level, which makes doors a
        // fixed array of at least seven entries.
        doors[5].transform.position = levels.transform.GetChild(Mainmainu.currentLevel - 1).GetChild(0).transform.position + new Vector3(0f,2.5f,0f);
        instance = this;
        DinoContPanal.SetActive(true);

        // Each listed level sets its own kill target. A level outside 1–10 keeps the default of 0,
        // so the completion check in Update passes on the first frame.
        if (Mainmainu.currentLevel == 1)
        {
            DinoToKill = 11000;
            instractionpanal.SetActive(true);
        }

        if (Mainmainu.currentLevel == 2)
        {
            DinoToKill = 20000;
            instractionpanal2.SetActive(true);
        }

        if (Mainmainu.currentLevel == 3)
        {
            DinoToKill = 13000;
            instractionpanal2.SetActive(true);
        }

        if (Mainmainu.currentLevel == 4)
        {
            DinoToKill = 29000;
            instractionpanal.SetActive(true);
            level.transform.GetChild(2).gameObject.SetActive(false);
        }

        if (Mainmainu.currentLevel == 5)
        {
            DinoToKill = 42000;
            doors[6].SetActive(false);
            instractionpanal2.SetActive(true);
        }

        if (Mainmainu.currentLevel == 6)
        {
            // Level 6 hides the first five children of level, not only the one Awake hid.
            DinoToKill = 100000;
            instractionpanal.SetActive(true);
            level.transform.GetChild(0).gameObject.SetActive(false);
            level.transform.GetChild(2).gameObject.SetActive(false);
            level.transform.GetChild(3).gameObject.SetActive(false);
            level.transform.GetChild(4).gameObject.SetActive(false);
            level.transform.GetChild(1).gameObject.SetActive(false);
        }

        if (Mainmainu.currentLevel == 7)
        {
            DinoToKill = 8000;
        }

        if (Mainmainu.currentLevel == 8)
        {
            DinoToKill = 9000;
        }

        if (Mainmainu.currentLevel == 9)
        {
            DinoToKill = 10000;
        }

        if (Mainmainu.currentLevel == 10)
        {
            DinoToKill = 11000;
        }

        instance = this;
        isNext = false;
        isLevelComplete = isLevelFailed = CallOnce = false;
        completePanel.SetActive(false);
        FailPanel.SetActive(false);
        Pusepanal.SetActive(false);
        AdsManager.Instance.HideBanner();

    }
    void Update()
    {
        SoundManager();
        // The DinoCount label shows the score, and the Coins label shows the target.
        DinoCount.text = score.ToString();
        Coins.text = DinoToKill.ToString();

        if (PARTICAL)
        {
            // Once PARTICAL is set on trigger exit, the BoxCollider on the level's second child
            // becomes a trigger. It is set again every frame while the flag stays on.
            levels.transform.GetChild(Mainmainu.currentLevel - 1).GetChild(1).gameObject.GetComponent<BoxCollider>().isTrigger = true;
        }

        if (entercol)
        {
         if(Mainmainu.currentLevel == 2 || Mainmainu.currentLevel == 3 || Mainmainu.currentLevel == 5)
            {
                // Clearing the flag shows instractionpanal3 only once per entry. On other levels
                // the flag stays set and has no effect.
                entercol = false;
                instractionpanal3.SetActive(true);
            }
        }

        // While instractionpanal1 is open, doors[5] follows the current level's door, and that
        // door's MapMarker is enabled.
        if (instractionpanal1.activeSelf)
        {
            doors[Mainmainu.currentLevel - 1].GetComponent<MapMarker>().enabled = true;
            doors[5].transform.position = doors[Mainmainu.currentLevel - 1].transform.position;
        }

        // Unity's == null is also true for a destroyed object, so doors[5] is hidden once the
        // level's door has been destroyed.
        if (doors[Mainmainu.currentLevel - 1] == null)
        {
            doors[5].SetActive(false);
        }
        // CallOnce makes this block run only once per scene load, even though the score stays at
        // or above the target on later frames.
        if (score >= DinoToKill && !CallOnce && !isLevelFailed)
        {
            isLevelComplete = true;
            CallOnce = true;
            // Progress goes up by one only when the stored count is below the level just finished,
            // and never for level 10. For example, a stored 2 becomes 3 after clearing level 3,
            // but replaying level 2 leaves it at 3.
            if (PlayerPrefs.GetInt("LevelsCompleted") < Mainmainu.currentLevel && Mainmainu.currentLevel != 10)
            {
                PlayerPrefs.SetInt("LevelsCompleted", PlayerPrefs.GetInt("LevelsCompleted") + 1);
            }
            // Invoke counts scaled time, so the 4-second delay stretches while timeScale is below
            // 1.
            Invoke("Panals", 4f);   
        }
    }
    public void Restart()
    {
        // timeScale carries across scene loads, so it is reset before the reload. Otherwise the
        // reloaded level would start frozen.
        Time.timeScale = 1f;
        Application.LoadLevel(Application.loadedLevel);
    }
    public void next()
    {
        // The static isNext flag survives the load. It makes Mainmainu.Start open level selection
        // instead of the main panel.
        isNext = true;
        Application.LoadLevel(1);
        Time.timeScale = 1f;
        AdsManager.Instance.ShowInterstitial();
    }
    public void Home()
    {
        Time.timeScale = 1f;
        FailPanel.SetActive(false);
        completePanel.SetActive(false);
        Pusepanal.SetActive(false);
        Application.LoadLevel(1);
        AdsManager.Instance.ShowInterstitial();
    }
    public void Puse()
    {
        Pusepanal.SetActive(true);
        DinoContPanal.SetActive(false);
        // The freeze is delayed by 0.5 s of scaled time, and Invoke must be scheduled before
        // timeScale reaches 0. Resume within that window cancels the pending freeze.
        Invoke("adsPuse", 0.5f);
    }
    public void Resume()
    {
        Pusepanal.SetActive(false);
        DinoContPanal.SetActive(true);
        CancelInvoke("adsPuse");
        Time.timeScale = 1f;
    }
    public void RateUs()
    {
        AdsManager.Instance.ShowUnityRewardedAdd();
        Time.timeScale = 1f;
    }
    /// <summary>
    /// Follows the same pattern as Puse: the panel appears first, and time freezes half a second
    /// later in adsCop.
    /// </summary>
    void Panals()
    {
                completePanel.SetActive(true);
        DinoContPanal.SetActive(false);
        Invoke("adsCop", 0.5f);
    }

    void FailPanal()
    {
        FailPanel.SetActive(true);
        DinoContPanal.SetActive(false);
        Invoke("adsf", 0.5f);
    }
    void SoundManager()
    {
        // Every AudioSource in the scene is re-added each frame. Distinct drops repeats and the
        // null filter drops destroyed sources, so the list only holds live sources.
        RFPSAS.AddRange(FindObjectsOfType<AudioSource>());
        RFPSAS = RFPSAS.Distinct().ToList();
        RFPSAS = RFPSAS.Where(item => item != null).ToList();
        // A Sound value of 0 mutes everything. Any other value, including the default of 1 that
        // Mainmainu sets, unmutes.
        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            foreach (AudioSource rfpsas in RFPSAS)
            {
                rfpsas.mute = true;
            }
        }
        else
        {
            foreach (AudioSource rfpsas in RFPSAS)
            {
                rfpsas.mute = false;
            }
        }
    }

    void adsf()
    {
        Time.timeScale = 0;
        AdsManager.Instance.Level_Fail_CB_Unity_Admob();
    }

    void adsCop()
    {
        Time.timeScale = 0;
        AdsManager.Instance.Level_Clear_CB_Unity_Admob();
    }

    void adsPuse()
    {
        Time.timeScale = 0;
    }

    /// <summary>
    /// Each call closes only the first open instruction panel, in the order 0, 1, 2, 3, 4. When two
    /// panels are open, it takes two calls to close both.
    /// </summary>
    public void start()
    {
        if (instractionpanal.activeSelf)
        {
            instractionpanal.SetActive(false);
        }
        else if (instractionpanal1.activeSelf)
        {
            instractionpanal1.SetActive(false);
        }
        else if (instractionpanal2.activeSelf)
        {
            instractionpanal2.SetActive(false);
        }
        else if (instractionpanal3.activeSelf)
        {
            instractionpanal3.SetActive(false);
        }
        else if (instractionpanal4.activeSelf)
        {
            instractionpanal4.SetActive(false);
        }
    }
}
