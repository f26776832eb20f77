/*
 * Drives a run's lifecycle, from the main screen through play, retry and game over, and owns the
 * score and rage meter.
 */
using UnityEngine;
using Melreza;

public class GameController : MonoBehaviour
{
	public Hero hero;

	public UIController uiController;

	public GameObject letsCrushObject;
	public GameObject rageEffectObject;

	public EmitController emitController;
	public GameObject coinDropPrefebs;
	public GameObject rubiDropPrefebs;

	int score;
	/// <summary>
	/// Every assignment updates the score text, including assignments of 0. A positive value while
	/// the hero is attacking also adds rageWeight to the rage meter.
	/// </summary>
	public int Score
	{
		get
		{
			return score;
		}
		set
		{
			score = value;
			uiController.ingamePanel.SetScoreText(score);

			if(value>0 && hero.status==Hero.Status.ATTACKING)
			{
				RageScore+=1*rageWeight;
			}
			
		}

	}

	public MainCamera mainCamera;

	public enum STATUS
	{
		INGAME,PAUSE,RETRY, MAIN
	}

	public STATUS status= STATUS.MAIN;

	public int retryCount = 0;
	const int MAX_RETRY=100;

	// rage mode
	const float MAX_RAGE = 30.0f;
	float rageScore = 0.0f;
	float rageWeight = 1.0f;

	/// <summary>
	/// The displayed progress is rageScore / 30, capped at 1. For example, 15 shows 0.5, and 45
	/// still shows 1.
	/// </summary>
	public float RageScore
	{
		set{		
			rageScore= value;

			uiController.ingamePanel.SetRageAttackProgress(Mathf.Min(1, rageScore/MAX_RAGE));
		}get{
			return rageScore;
		}
	}

	void Awake()
	{

	}

	void Start()
	{
		RageScore=0;	
		status = STATUS.MAIN;
		Singleton<GooglePlayServiceController>.Instance.AuthenticateAndLoaddRanking(false);

		Singleton<AttendanceController>.Instance.CheckShowingDiary();

		hero.Reset(true);
	}

	void Update()
	{
		Singleton<BackButtonController>.Instance.Tick();
	}

	public void StartGame()
	{
		status = STATUS.INGAME;

		// Rage gain per scoring event comes from the player's current RAGE upgrade.
		rageWeight = Singleton<UpgradeInfoParser>.Instance.GetCurrentUpgradeInfoBytype(UpgradeInfo.TYPE.RAGE).affectValue;
	}
	
	/// <summary>
	/// A full new run: score, rage, retry count and the wave schedule all start over.
	/// </summary>
	public void Restart()
	{
		FindObjectOfType<Background>().ChangeRandomBackground();

		RageScore = 0;
		Score = 0;

		retryCount =0;
		DestroyAllEnemy();
		uiController.ingamePanel.gameoverPanel.Hide();

		hero.Reset(false);
		emitController.gameObject.SetActive(true);
		// Reset clears emitDelay, so the 2-second opening pause has to be set after it.
		emitController.Reset();
		emitController.emitDelay=2f;
		hero.PlayStartAnimation();

		Singleton<GACenter>.Instance.LogSimpleEvent("game_restart");
	}

	/// <summary>
	/// Continues the same run. Score and wave position are kept, because the emitter is re-enabled
	/// without being reset.
	/// </summary>
	public void Retry()
	{
		status = STATUS.RETRY;
		DestroyAllEnemy();
		uiController.ingamePanel.gameoverPanel.Hide();

		hero.Reset(false);
		emitController.gameObject.SetActive(true);
		emitController.emitDelay=2f;
		// Aligns the hero with the side the emitter will use for its next enemy.
		hero.bLeftDirection = emitController.bLeft;

		FindObjectOfType<RetryPanel>().BackAction();

		hero.PlayStartAnimation();
	}

	public void SetRageMode()
	{
		rageEffectObject.SetActive(true);
		RageScore=0;
		hero.PlayRageAttack();
	}

	public void ResetRageMode()
	{
		rageEffectObject.SetActive(false);
	}

	public void GameOver()
	{

		emitController.gameObject.SetActive(false);

		// Shows the final game-over panel and counts a finished play only once retryCount reaches
		// MAX_RETRY. Before that it offers a retry. Restart sets the count back to 0.
		if(retryCount >=MAX_RETRY)
		{
						
			emitController.gameObject.SetActive(false);
			uiController.ingamePanel.gameoverPanel.Show();
			Singleton<GameProperty>.Instance.AddGamePlayCount(); 
		}else
		{
			retryCount++;
			uiController.ingamePanel.retryPanel.SetActive(true);
		}
	}

	public void GotoMain()
	{
		// Reloads the scene that is already loaded, which starts everything over from Start with
		// status MAIN.
		Application.LoadLevel(Application.loadedLevel);
	}
	


	void DestroyAllEnemy()
	{
		GameObject[] gos =GameObject.FindGameObjectsWithTag(Tags.ENEMY);

		foreach(GameObject go in gos)
		{
			GameObject.DestroyObject(go);
		}	

		
		gos =GameObject.FindGameObjectsWithTag(Tags.ARROW);
		
		foreach(GameObject go in gos)
		{
			GameObject.DestroyObject(go);
		}	
	}
	
	/// <summary>
	/// Unlike DestroyAllEnemy, this sends each enemy through its AIBase.OnDead handling instead of
	/// removing it. Arrows are destroyed either way.
	/// </summary>
	public void DieAllEnemy()
	{
		GameObject[] gos =GameObject.FindGameObjectsWithTag(Tags.ENEMY);

		
		foreach(GameObject go in gos)
		{
			go.GetComponentInChildren<AIBase>().OnDead();
		}	
		
		
		gos =GameObject.FindGameObjectsWithTag(Tags.ARROW);
		
		foreach(GameObject go in gos)
		{
			GameObject.DestroyObject(go);
		}	
	}

	public void WatchAdForRetry()
	{
		Singleton<AdMobRewardADController>.Instance.Show(AdMobRewardADController.REWARD_TYPE.RETRY_GAME);
	}

	public void ShowLeaderboard()
	{
		Debug.Log("Show leaderboard!!");

		// If not signed in, this signs in instead of opening the board. ShowAchivement below does
		// the same.
		if(Singleton<GooglePlayServiceController>.Instance.IsAuthenticate)
		{
			Singleton<GooglePlayServiceController>.Instance.ShowLeaderboard();	
		}else
		{
			Singleton<GooglePlayServiceController>.Instance.AuthenticateAndLoaddRanking(true);		
		}

	}

	public void ShowAchivement()
	{
		if(Singleton<GooglePlayServiceController>.Instance.IsAuthenticate)
		{
			Singleton<GooglePlayServiceController>.Instance.ShowAchivement();	
		}else
		{
			Singleton<GooglePlayServiceController>.Instance.AuthenticateAndLoaddRanking(true);		
		}
	}

	/// <summary>
	/// Each drop adds 10 coins and spawns the pickup effect at the given position.
	/// </summary>
	public void DropCoin(Vector3 pos)
	{
		Singleton<GameProperty>.Instance.AddCoin(10);

		Util.GetAudioController().PlaySound(Util.GetAudioController().dropCoin);

		GameObject.Instantiate(coinDropPrefebs, pos, Quaternion.identity);
	}

	public void DropRubi(Vector3 pos)
	{
		Singleton<GameProperty>.Instance.AddRubi(1);

		Util.GetAudioController().PlaySound(Util.GetAudioController().dropRubi);

		GameObject.Instantiate(rubiDropPrefebs, pos, Quaternion.identity);	
	}

	public void PlayLetsCrush()
	{

		letsCrushObject.SetActive(true);

		uiController.ingamePanel.rootScoreText.SetActive(false);

	}


	public void TestShowBottomBanner()
	{
		Singleton<AdMobController>.Instance.ShowBottomBanner();
	}

}
