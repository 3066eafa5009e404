/*
 * Wraps a labelled UI button that runs a supplied action. Show replaces the click listeners,
 * activates the button, sets the translated label and raises OnShow. Hide deactivates this object
 * and raises OnHide.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine;
using System;

public class ContainerActionButton : MonoBehaviour {

    public Text label;
    public Button button;

    public string action_name;
    public Action method;

    #region Events
    public event Action<ContainerActionButton> OnShow;
    public event Action<ContainerActionButton> OnHide;
    #endregion

    #region Custom methods
    public void Show(string text, Action method) {
        action_name = text;
        // Replacing the event object drops the listeners added by earlier Show calls, so only the
        // latest action runs.
        button.onClick = new Button.ButtonClickedEvent();
        button.onClick.AddListener(() => {
            method();
        });
        button.gameObject.SetActive(true);
        // action_name is stored untranslated, and the label shows its translation.
        label.text = Translator.Translate(action_name);
        if (OnShow != null) OnShow(this);
    }
    public void Hide() {
        gameObject.SetActive(false);
        if (OnHide != null) OnHide(this);
    }
    #endregion
}
