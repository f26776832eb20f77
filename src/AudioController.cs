/*
 * Holds the game's audio sources and plays them according to the stored sound and music settings.
 * The two background tracks are switched so that only one is started at a time, and they are
 * muted, paused or resumed together.
 */
using UnityEngine;

public class AudioController : MonoBehaviour {
	public AudioSource attackByArrow;
	public AudioSource attackBySword;
	public AudioSource birdArrearance;
	public AudioSource bomb;
	public AudioSource heroAttack;
	public AudioSource heroRageAttack;
	public AudioSource heroAttackLv2;
	public AudioSource heroAttackFail;
    public AudioSource heroNoMercy;
	public AudioSource heroDead;


	public AudioSource bgMain;
	public AudioSource bgGaming;
	public AudioSource dropCoin;
	public AudioSource dropRubi;

	public AudioSource button;
	public AudioSource coinCount;
	public AudioSource cameraShot;


	public AudioSource buyCostume;

	public AudioSource fanfare;
	public AudioSource upgrade;


	void Start () {
	
	}

	void Update () {
	}

	/// <summary>
	/// While sound is off, the effect is skipped rather than queued.
	/// </summary>
	public void PlaySound(AudioSource audioSource){
		if (!Singleton<GameProperty>.Instance.GetSoundOn()) {
			return;
		}
		audioSource.Play ();
	}

	void PlayMusic(AudioSource audioSource){
		if (!Singleton<GameProperty>.Instance.GetMusicOn()) {
			return;
		}
		audioSource.Play ();
	}

	/// <summary>
	/// The other track is stopped first so the two never overlap; if music is off, neither track
	/// plays.
	/// </summary>
	public void PlayMainMusic(){
		bgGaming.Stop ();
		PlayMusic (bgMain);
	}

	public void PlayGamingMusic(){
		bgMain.Stop ();
		PlayMusic (bgGaming);
	}

    public void MuteAllMusic(){
        bgMain.mute = true;
        bgGaming.mute = true;
    }
	/// <summary>
	/// After unmuting, one track is restarted based on the game status: the main track while the
	/// status is MAIN, otherwise the gaming track.
	/// </summary>
	public void UnMuteAllMusic(){
		bgMain.mute = false;
		bgGaming.mute = false;
		GameController gamecontroller = GameObject.FindObjectOfType<GameController> ();
		if (gamecontroller.status == GameController.STATUS.MAIN) {
			bgMain.Play ();
		} else {
			bgGaming.Play ();
		}
	}

    public void PauseAllBG(){
		bgMain.Pause ();
		bgGaming.Pause ();
	}

	public void UnPauseAllBG(){
		bgMain.UnPause ();
		bgGaming.UnPause ();	
	}
}
