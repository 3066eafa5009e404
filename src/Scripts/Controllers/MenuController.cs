/*
 * Drives the main menu: Awake keeps the screen awake, initialises translations and saved data if
 * they are not loaded yet, schedules an ad, tints the level buttons and resets time scale. Start
 * activates the Play Games platform and authenticates once per session, storing the result. The
 * window methods cross-fade the start and level-select canvases, and OnPlay stores the chosen
 * level and starts loading the Game scene behind the loading screen.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public enum MusicState { mute, off, on }

    public GameObject levels_window, start_window;
    public LevelSelection[] level_buttons;
    public LoadingScreen loading;
    public Blocker blocker;
    public Animator crossovers;
    
    public Languages Language = Languages.MULTI;

    public string more_app_url, rate_us_url;

    Sounder sounder;
    
    private void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        if (Translator.Loaded == false)
        {
            Translator.Init(Language);
        }
        if (StaticData.loaded==false)
        {
            // Unloaded StaticData marks the first menu visit, so the ad waits 20 seconds there and
            // 2 on later visits.
            StartCoroutine(ShowAds(20));
            StaticData.Init();
        }
        else
        {
            StartCoroutine(ShowAds(2));
        }
        LoadLevels();
        Time.timeScale = 1;
    }

    void Start()
    {
        if (!StaticData.IsGooglePlayActivated)
        {
            GooglePlayGames.PlayGamesPlatform.Activate();
            Social.localUser.Authenticate((bool success) =>
            {
                StaticData.IsGooglePlayActivated = success;
            });
        }
    }

    System.Collections.IEnumerator ShowAds(float time)
    {
        yield return new WaitForSeconds(time);
        Ads.instance.ShowAds();
    }

    public void StartToLevels()
    {
        start_window.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() =>
        {
            start_window.SetActive(false);
        });
        levels_window.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        levels_window.SetActive(true);
        
    }

    public void OnPlay(int level)
    {
        StaticData.ActualLevel = level;
        AsyncOperation async_operation = SceneManager.LoadSceneAsync("Game");
        loading.Show(async_operation);
    }

    void OnBackClick()
    {
        // Back leaves the level list for the start window, or quits from the start window.
        if (levels_window.activeSelf)
        {
            ToStart();
        }
        else
        {
            Application.Quit();
        }
    }


    public void ToStart()
    {
        start_window.SetActive(true);
        // Alpha is reset because StartToLevels faded the start window down to 0.
        start_window.GetComponent<CanvasGroup>().alpha = 1;
        levels_window.GetComponent<CanvasGroup>().DOFade(0, 0.5f).OnComplete(() => 
        {
            levels_window.SetActive(false);
        });
    }

    void LoadLevels()
    {
        for (int i = 0; i < level_buttons.Length; i++)
        {
            level_buttons[i].SetValue(i + 1);
            // Levels up to HigestLevel show fully opaque and later ones at half alpha, e.g. with
            // HigestLevel 3 the fourth button is dimmed.
            level_buttons[i].image.color = ((i + 1) <= StaticData.HigestLevel) ? new Color(1, 1, 1, 1) : new Color(1, 1, 1, 0.5f);
        }
    }

    public void ClearPP()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        // Drops the cached level data along with the stored preferences.
        StaticData.level_data = null;     
    }

    public void ShowBlocker(int lvl_req)
    {
        blocker.SetLevel(lvl_req);
        blocker.Show();
    }

    public void ShowAchievementsUI()
    {
        Social.ShowAchievementsUI();
    }

    public void RateUs()
    {
        Application.OpenURL(rate_us_url);
    }
    public void MoreGames()
    {
        Application.OpenURL(more_app_url);
    }

}
