/*
 * Fills a slider by one unit per second of scaled time, shows it as a percentage, and loads scene
 * 1 once the value reaches 6.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class loading : MonoBehaviour
{
    public Slider LoadingBar;
    private bool CallOnce;
    public Text load;
    void Start()
    {
        LoadingBar.value = 0f;
        CallOnce = true;
    }
    private void Update()
    {
        LoadingBar.value =    LoadingBar.value + Time.deltaTime;
        // A value of 6 displays as 96 %, because 6 × 16 = 96.
        load.text = (LoadingBar.value * 16f).ToString("00") + " %";
        // CallOnce prevents repeated LoadScene calls on frames before the switch happens.
        if(LoadingBar.value >= 6f && CallOnce)
        {
            SceneManager.LoadScene(1);
            CallOnce = false;
        }
    }
}
