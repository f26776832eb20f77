/*
 * Pause overlay that freezes game time while it is enabled and restores it when disabled. Its
 * buttons flip the stored music and sound flags and show the matching off icons.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePanel : BackButtonSupportMonoBehaviour {
	public Image musicOffImage;
	public Image soundOffImage;

	void Start () {
	}

	void Update () {
	}

	void OnEnable() {
		base.OnEnable ();
		Time.timeScale = 0;
		Refresh ();
	}

	void OnDisable() {
		base.OnDisable ();
		Time.timeScale = 1;
	}

	void Refresh() {
		musicOffImage.gameObject.SetActive (!GameProperty.Instance.GetMusicOn ());
		soundOffImage.gameObject.SetActive (!GameProperty.Instance.GetSoundOn ());
	}

	public void ToggleMusicOn() {
		bool musicOn = GameProperty.Instance.GetMusicOn ();
		GameProperty.Instance.SetMusicOn (!musicOn);
		Refresh ();


		// musicOn holds the value from before the toggle, so unmuting runs when music has just
		// been turned on.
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
