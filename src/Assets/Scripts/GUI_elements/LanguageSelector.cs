/*
 * Arrows step through lagn_info_array and wrap at both ends, showing each entry's flag and name.
 * Translator receives the choice only when Confirm is called. Start pulses both arrows and shows
 * Translator's current language.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LanguageSelector : MonoBehaviour {

	[Serializable]
	public class LangInfo {
		public Sprite flag;
		public string text;
		public Languages lang;
	}

    public Image flag;
    public Text lang_label;
    public LangInfo[] lagn_info_array;
    public Transform next_button, prev_button;

    private int selected_lang;

    void Start() {
        // The next arrow pulses at x scale -1.25, so it is mirrored horizontally. Both tweens yoyo
        // forever.
        next_button.DOScale(new Vector3(-1, 1, 1) * 1.25f, 1).SetLoops(-1, LoopType.Yoyo);
		prev_button.DOScale(Vector3.one * 1.25f, 1).SetLoops(-1, LoopType.Yoyo);

        SetLanguage(Translator.Language);
    }

    /// <summary>
    /// Finds the entry for lang. If none matches, the trailing call re-shows the current index,
    /// which is 0 before any selection.
    /// </summary>
    public void SetLanguage(Languages lang) {
        for (int i = 0; i < lagn_info_array.Length; i++) {
            if(lagn_info_array[i].lang == lang) {
                SetLanguage(i);
                break;
            }
        }

        SetLanguage(selected_lang);
    }

    /// <summary>
    /// Out-of-range ids do not wrap by modulo: any negative id goes to the last entry, and any id
    /// past the end goes to 0. With 3 entries, -1 gives 2 and 3 gives 0.
    /// </summary>
    public void SetLanguage(int id) {

        selected_lang = id;

        if (selected_lang < 0) {
            selected_lang = lagn_info_array.Length - 1;
        }

        if (selected_lang > lagn_info_array.Length - 1) {
            selected_lang = 0;
        }

        flag.sprite     = lagn_info_array[selected_lang].flag;
        lang_label.text = lagn_info_array[selected_lang].text;
    }

    public void SwitchLanguage(int offset) {
        SetLanguage(selected_lang + offset);
    }

	public void Confirm() {
        Translator.SwitchLanguage(lagn_info_array[selected_lang].lang);
	}
}
