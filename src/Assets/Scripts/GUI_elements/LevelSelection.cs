/*
 * Island selection entry. SetValue shows the translated word for Island followed by the number,
 * and Active mirrors the button's interactable state.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelSelection : MonoBehaviour 
{

	public int value;
	public Image image;
	public Text text;

	public Button button;

    public bool Active {
        get {
            return button.interactable;
        }
    }

	public void SetValue(int val) 
	{
		value = val;
        text.text = Translator.Translate("Island") + " " + value.ToString();
	}

}
