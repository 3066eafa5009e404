/*
 * Popup window that animates on unscaled time so it still runs while the game is paused. Show
 * activates it, starts and fades in its music, fades the backdrop to half alpha and scales the
 * window up from zero, then calls AfterShow for subclasses. Hide reverses this, stopping the music
 * and deactivating the object once the window has shrunk; Shown stays true until then.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SpecialMenu : MonoBehaviour
{
    public AudioSource music;
    private bool _shown = false;
    Color transpanent = new Color(0, 0, 0, 0);
    Color target_color = new Color(0, 0, 0, 0.8f);
    public float time_to_show = 0.5f;
    public bool enable_fade = true;
    [SerializeField]
    Animator anim;
    [SerializeField]
    Image back;
    [SerializeField]
    Transform window;

    public void Show()
    {
        gameObject.SetActive(true);
        music.Play();
        music.DOFade(1f, time_to_show).SetUpdate(true);
        back.color = transpanent;
        back.DOFade(0.5f, time_to_show).SetUpdate(true);
        window.localScale = Vector3.zero;
        window.DOScale(1f, time_to_show).SetUpdate(true).OnComplete(() => { AfterShow(); });
        _shown = true;

    }

    public void Hide()
    {
        music.DOFade(0f, 0.5f).SetUpdate(true).OnComplete(() =>
        {
            music.Stop();
        });

        window.DOScale(0, time_to_show).SetUpdate(true).OnComplete(() =>
        {
            _shown = false;
            gameObject.SetActive(false);
        });


        back.DOFade(0, time_to_show).SetUpdate(true);
    }

    public bool Shown { get { return _shown; } }

    protected virtual void AfterShow() { }
}
