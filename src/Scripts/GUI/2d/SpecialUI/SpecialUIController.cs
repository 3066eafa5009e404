/*
 * Holds the latest instance and a table of popup menus keyed by name. Show pauses every playing
 * AudioSource, remembers them, opens the named menu, fades the game UI out and freezes time;
 * Resume unpauses those sources, hides the first shown menu it finds and fades the game UI back
 * in, restoring time scale only after that fade. The load methods switch scenes asynchronously,
 * one first unequipping the player and saving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpecialUIController : MonoBehaviour
{
    public static SpecialUIController Instance;
    private static Dictionary<string, SpecialMenu> dictionary;
    public WindowInfoSlot[] menu_collection;
    public CanvasGroup GameUI;
    [System.Serializable]
    public class WindowInfoSlot
    {
        public string name;
        public SpecialMenu menu;
    }

    private List<AudioSource> paused_sources = new List<AudioSource>();

    private void Awake()
    {
        Instance = this;
        dictionary = new Dictionary<string, SpecialMenu>();
        for (int i = 0; i < menu_collection.Length; i++)
        {
            // Repeated names throw here, since Dictionary.Add rejects duplicate keys.
            dictionary.Add(menu_collection[i].name, menu_collection[i].menu);
        }
    }

    public void Show(string menu_name)
    {
        AudioSource[] sources = FindObjectsOfType<AudioSource>();
        foreach (var source in sources)
        {
            if (source.isPlaying)
            {
                source.Pause();
                paused_sources.Add(source);
            }
        }
        // An unknown menu name throws KeyNotFoundException from this lookup, after the sources
        // above are already paused.
        dictionary[menu_name].Show();
        Instance.StartCoroutine(crt_Show(dictionary[menu_name]));
        Time.timeScale = 0f;
    }
    public void Resume()
    {
        foreach (var source in paused_sources)
        {
            source.UnPause();
        }
        paused_sources.Clear();
        SpecialMenu hided_menu = null;
        foreach (KeyValuePair<string,SpecialMenu> pair in dictionary)
        {
            if (pair.Value.Shown)
            {
                hided_menu=pair.Value;
                pair.Value.Hide();
                break;
            }
        }
        // With no menu shown there is nothing to fade back, so time scale is left as it is.
        if (hided_menu==null)
        {
            return;
        }
        Instance.StartCoroutine(crt_Hide(hided_menu));
    }

    IEnumerator crt_Show(SpecialMenu menu)
    {
        float timer = menu.time_to_show;
        while (timer > 0)
        {
            // Unscaled time keeps the fade moving while timeScale is 0.
            timer -= Time.unscaledDeltaTime;
            Instance.GameUI.alpha = timer / menu.time_to_show;
            yield return null;
        }     
    }

    IEnumerator crt_Hide(SpecialMenu menu)
    {
        float timer = 0;
        while (timer < menu.time_to_show)
        {
            timer += Time.unscaledDeltaTime;
            Instance.GameUI.alpha = timer / menu.time_to_show;
            yield return null;
        }
        Time.timeScale = 1f;
    }
    public void LoadLevelAndSave(string level)
    {
        MainController.Instance.player.Uneqip();
        StaticData.Save();
        SceneManager.LoadSceneAsync(level);
    }

    public void LoadLevel(string level)
    {
        SceneManager.LoadSceneAsync(level);
    }
}
