/*
 * Show starts from a transparent shadow and zero scale, then tweens to a half-opaque shadow and
 * full scale over 0.5 s. Hide tweens back and deactivates the object once the shrink completes.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PopupWindow : MonoBehaviour {
    public Image shadow;
    public Transform window;

    public void Show() {
        shadow.color = new Color(0, 0, 0, 0);
        window.localScale = Vector2.zero;
        gameObject.SetActive(true);

        shadow.DOFade(0.5f, 0.5f);
        window.DOScale(Vector3.one, 0.5f);
    }

    public void Hide() {

        shadow.DOFade(0, 0.5f);
        window.DOScale(Vector3.zero, 0.5f).OnComplete(() => {
            gameObject.SetActive(false);
        });
    }
}
