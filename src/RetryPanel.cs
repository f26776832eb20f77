/*
 * Offers a continue after a game ends, paid either in rubi or by watching an ad. Its cost is set
 * each time the panel is enabled. BackAction counts the game and shows game over unless
 * RetryByRubi has just set didBuyRetryTicket.
 */
using UnityEngine;
using UnityEngine.UI;
using Melreza;

public class RetryPanel : BackButtonSupportMonoBehaviour {
	public UIController uiController;
	public GameController gameController;

	public Button rubyButton;
	public Button watchButton;

	public Text rubyText;
	private int requiredRubi;

	public bool didBuyRetryTicket;
	
	void Start () {
	}

	void Update () {
	}

	void OnEnable() {
		base.OnEnable ();

		int retryCount = FindObjectOfType<GameController> ().retryCount;
		// The cost doubles the next power of two: a retryCount of 1 costs 2, 3 costs 8 and 5 costs
		// 16. RetryByRubi reads this value, so it depends on OnEnable having run first.
		requiredRubi = Mathf.NextPowerOfTwo (retryCount) * 2;
		rubyText.text = "x " + requiredRubi;

		// The ad retry is offered only while retryCount is at most 1.
		watchButton.interactable = retryCount <= 1;

		// Focus with blur
        FindObjectOfType<GameController> ().mainCamera.blurComponent.enabled = true;
        
        GetComponent<Animator>().Play("show");
	}

	void OnDisable() {
		base.OnDisable ();
        if (FindObjectOfType<GameController>() != null && FindObjectOfType<GameController>().mainCamera.blurComponent != null)
        {
            FindObjectOfType<GameController>().mainCamera.blurComponent.enabled = false;
        }
	}

	public override void BackAction () {
		base.BackAction ();

		if (!didBuyRetryTicket) {
			uiController.ingamePanel.gameoverPanel.Show();
			GameProperty.Instance.AddGamePlayCount ();
		}
		// Clearing the flag makes each purchase skip game over only once.
		didBuyRetryTicket = false;
	}

	/// <summary>
	/// Without enough rubi, this opens the purchase panel instead.
	/// </summary>
	public void RetryByRubi() {
		if (GameProperty.Instance.GetRubi () >= requiredRubi) {
			GameProperty.Instance.AddRubi (-requiredRubi);
			didBuyRetryTicket = true;
			GACenter.Instance.LogSimpleEvent ("game_retry_by_rubi" + requiredRubi);
			FindObjectOfType<UIController> ().clickToStartPanel.SetActive (true);
		} else {
			uiController.iapPanel.gameObject.SetActive (true);
		}
	}

	public void RetryByAd() { 
		AdMobRewardADController.Instance.Show (AdMobRewardADController.REWARD_TYPE.RETRY_GAME);
	}
}
