/*
 * Tutorial overlay that freezes game time while shown. Pressing back marks the tutorial as seen
 * and hides the panel, and OnDisable then restores the time scale.
 */
using UnityEngine;

public class TutorialPanel : BackButtonSupportMonoBehaviour {

	void Start () {
	}

	void Update () {
	
	}

	void OnEnable() {
		base.OnEnable ();
		Time.timeScale = 0;
	}

	void OnDisable() {
		base.OnDisable ();
		Time.timeScale = 1;
	}

	public override void BackAction () {
		base.BackAction ();
		CloseTutorial ();
	}

	void CloseTutorial() {
		GameProperty.Instance.SetDidShowTutorial (true);
		gameObject.SetActive (false);
	}
}
