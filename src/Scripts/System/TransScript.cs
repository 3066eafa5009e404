/*
 * When the object starts, translates the text already in its UI Text component as a key, and
 * translates any value assigned through the Text property.
 */
using UnityEngine;
using UnityEngine.UI;

public class TransScript : MonoBehaviour
{
    Text text;

    void Start()
    {
        text = GetComponent<Text>();
        if (text != null)
        {
            text.text = Translator.Translate(text.text);
        }
    }

    public string Text
    {
        get { return text.text; }
        set { text.text = Translator.Translate(value); }
    }
}
