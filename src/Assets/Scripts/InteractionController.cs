/*
 * Drives the selection UI: an info card for the clicked object and a row of option buttons that
 * scales in next to it on screen. Show fills the first buttons from the options and wires each
 * click to run its option and then shrink the row. It then starts a coroutine that anchors, sizes
 * and grows the row. Hide and HideButtons stop any running animation first. The shown flag makes
 * Show clear the previous card and buttons before reusing them. Init must run before Show so each
 * button has both cameras.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InteractionController : MonoBehaviour
{
    public Camera player_camera, UI_camera;

    public IOCard card;
    public RectTransform buttons_parent;
    public RotateInterractionButton[] buttons;

    Coroutine crt_show_buttons;

    bool shown;

    public void Init()
    {
        foreach (RotateInterractionButton b in buttons)
            b.Init(UI_camera, player_camera);
    }
    public void ShowCard(Sprite icon, string name)
    {
        card.Set(icon, name);
        card.Show();
        shown = true;
    }
    public void ShowCard(IDamagable damagable, Sprite icon, string name)
    {
        card.Set(damagable, icon, name);
        card.Show();
        shown = true;
    }
    /// <summary>
    /// Отображение примыкающих к объекту кнопок.
    /// </summary>
    public void Show(AdvancedOption[] options, Transform click_obj)
    {
        // Hide also hides the card and every button, so callers show the card again after Show,
        // not before it.
        if (shown)
            Hide();

        List<RotateInterractionButton> added_buttons = new List<RotateInterractionButton>();

        // options.Length must not exceed buttons.Length, otherwise buttons[k] throws.
        for (int k = 0; k < options.Length; k++)
        {
            added_buttons.Add(buttons[k]);
            added_buttons[k].icon.sprite = options[k].Icon;
            Button.ButtonClickedEvent b = new Button.ButtonClickedEvent();
            // The method is copied into a local so each listener captures its own option's
            // delegate rather than the shared loop index.
            var method = options[k].Method;
            b.AddListener(() => { method(); HideButtons(); });
            // Replaces the whole click event, which drops any listeners left from an earlier Show.
            added_buttons[k].ButtonScript.onClick = b;
        }

        crt_show_buttons = StartCoroutine(ShowButtons(added_buttons, click_obj));
        shown = true;
    }
    public void HideButtons()
    {
        // Stops the grow animation so it cannot keep setting the scale while the shrink runs.
        StopAllCoroutines();
        StartCoroutine(crt_HideButtons());
    }
    public void Hide()
    {
        StopAllCoroutines();

        card.Hide();
        shown = false;

        for (int k = 0; k < buttons.Length; k++)
            buttons[k].Hide();
    }

    IEnumerator crt_HideButtons()
    {
        // The row scale drops linearly from 1 to 0 over 0.3 s. The last step can push timer below
        // zero, so the scale is set to zero exactly afterwards.
        float max_time = 0.3f;
        float timer = max_time;
        Vector3 tmp_vect = Vector3.zero;
        RectTransform scaler = buttons_parent;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            tmp_vect.x = tmp_vect.y = timer / max_time;
            scaler.localScale = tmp_vect;
            yield return null;
        }

        scaler.localScale = Vector3.zero;
    }

    IEnumerator ShowButtons(List<RotateInterractionButton> buttons, Transform io_trans)
    {
        // The object's screen position in 0 to 1 viewport units is used as the row's anchor, so
        // the row sits on the object.
        Vector2 viewportPoint = player_camera.WorldToViewportPoint(io_trans.position);

        float button_width = 80f;

        for (int k = 0; k < buttons.Count; k++)
            buttons[k].Show(io_trans);

        // Width is the button count times 80 plus a single spacing. With 3 buttons and a spacing
        // of 10 this gives 250.
        buttons_parent.sizeDelta = new Vector2(buttons.Count * button_width + buttons_parent.GetComponent<HorizontalLayoutGroup>().spacing, buttons_parent.sizeDelta.y);
        buttons_parent.anchorMin = viewportPoint;
        buttons_parent.anchorMax = viewportPoint;


        RectTransform scaler = buttons_parent;

        // The pivot is pushed toward the nearer screen edge, so the row grows inward from the
        // object. For example, x = 0.8 becomes 1.2, clamped to 1, so the row extends left; x = 0.3
        // becomes 0.15.
        viewportPoint.x = Mathf.Clamp(viewportPoint.x > 0.5f ? viewportPoint.x * 1.5f : viewportPoint.x / 2, 0, 1);
        viewportPoint.y = Mathf.Clamp(viewportPoint.y > 0.5f ? viewportPoint.y * 1.5f : viewportPoint.y / 2, 0, 1);

        scaler.pivot = viewportPoint;

        Vector3 tmp_vect = Vector3.zero;
        scaler.localScale = tmp_vect;
        float timer = 0;
        float max_time = 0.3f;
        // The scale grows from 0 to 1 over 0.3 s. It is set to one at the end because the last
        // frame can overshoot.
        while (timer < max_time)
        {
            timer += Time.deltaTime;
            tmp_vect.x = tmp_vect.y = timer / max_time;
            scaler.localScale = tmp_vect;
            yield return null;
        }

        scaler.localScale = Vector3.one;
    }
}
