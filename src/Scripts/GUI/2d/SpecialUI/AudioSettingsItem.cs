/*
 * Binds a slider and mute button to the saved music and/or sound volume, as chosen by audioType.
 * Awake loads the stored value into the slider and, for music, into the music source; SetValue
 * pushes a new level to the music volume and the sound setting and saves. Setting Value grays the
 * button at zero and whitens it otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class AudioSettingsItem :MonoBehaviour
{
	public enum AudioType { Sound, Music, All}

	public AudioType audioType = AudioType.Music;

	private Button button;
	private Slider slider;
	private float value;
	public float Value
	{
		set
		{
			this.value = value;
			if (value == 0)
			{
				button.GetComponent<Image>().color = gray;
			}
			else
			{
				button.GetComponent<Image>().color = white;
			}
		}
		get
		{
			return value;
		}
	}

	Color32 white = Color.white;
	Color32 gray = Color.gray;
	
	private void Awake()
	{
		button = transform.GetComponentInChildren<Button>();
		slider = transform.GetComponentInChildren<Slider>();
		if((audioType==AudioType.Music)||(audioType == AudioType.All))
		{
			Value = StaticData.Music;
			FindObjectOfType<MainMusic>().GetComponent<AudioSource>().volume = this.value;
		}
		if ((audioType == AudioType.Sound) || (audioType == AudioType.All))
		{
			Value = StaticData.Sound;
		}
		// With audioType All, the sound value is read last and is the one the slider shows.
		slider.value = Value;
	}

	public void SetValue(float val)
	{
		this.Value = val;
		if ((audioType == AudioType.Music) || (audioType == AudioType.All))
		{
			MainMusic.Volume = this.value;
		}
		if ((audioType == AudioType.Sound) || (audioType == AudioType.All))
		{
			StaticData.Sound = this.value;
		}
		StaticData.SaveSettings();

	}

	public void SetValue()
	{
		SetValue(slider.value);
	}

	public void ButtonClicked()
	{
		// The button toggles between silent and full volume, keeping the slider in step.
		if(this.Value == 0)
		{
			SetValue(1);
			slider.value = 1;
		}
		else
		{
			SetValue(0);
			slider.value = 0;
		}
	}

}
