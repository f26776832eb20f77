/*
 * Settings panel that shows the stored music and sound flags as off icons and flips them when
 * pressed. Refresh runs on every enable, so the icons follow flag changes made elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BackButtonSupportMonoBehaviour {
	public GameObject musicOffImage;
	public GameObject soundOffImage;

	void Start () {

	}

	void Update () {
	
	}

	void OnEnable() {
		base.OnEnable ();
		Refresh ();
	}

	void Refresh() {
		musicOffImage.gameObject.SetActive (!GameProperty.Instance.GetMusicOn ());
		soundOffImage.gameObject.SetActive (!GameProperty.Instance.GetSoundOn ());
	}

	public void ToggleMusicOn() {
		bool musicOn = GameProperty.Instance.GetMusicOn ();
		GameProperty.Instance.SetMusicOn (!musicOn);
		Refresh ();


		// musicOn is the value from before the toggle, so this unmutes when music was just
		// switched on; the sound toggle only updates the flag and icon.
		if (!musicOn) {
			FindObjectOfType<AudioController> ().UnMuteAllMusic ();

		} else {
			FindObjectOfType<AudioController> ().MuteAllMusic ();

		}


	}

	public void ToggleSoundOn() {
		bool soundOn = GameProperty.Instance.GetSoundOn ();
		GameProperty.Instance.SetSoundOn (!soundOn);
		Refresh ();
	}
}
