/*
 * Scene-level UI hub: it sets the UI language on Awake and opens on the main panel. It pushes coin
 * and rubi totals into the three panels that show them, ticks the activity indicator while it is
 * open, and spawns the costume purchase effect.
 */
using UnityEngine;
using Prime31;
using Melreza;

public class UIController : MonoBehaviour {
	public MainPanel mainPanel;
	public InGamePanel ingamePanel;
	public GameObject quitPanel;
	public GameObject chargePanel;
	public GameObject retryPanel;
	public CostumePanel costumePanel;
	public GameObject faderPanel;
	public IapPanel iapPanel;
	public AttendancePanel attendancePanel;
	public ActivityIndicatorView activityIndicatorView;

	public SocialSharePanel socialSharePanel;

	public GameObject clickToStartPanel;

	void Awake(){
		// This runs in Awake so the language is set before this controller's Start writes any
		// text.
		SmartLocalization.LanguageManager.Instance.ChangeLanguage (GameProperty.Instance.GetLanguageCode());
	}

	// Use this for initialization
    void Start()
    {
        faderPanel.SetActive(true);
        this.RefreshCoinText();
        ingamePanel.gameObject.SetActive(false);
		mainPanel.gameObject.SetActive (true);
    }

    // Update is called once per frame
    void Update()
    {
        
		if(activityIndicatorView.Opened){
			ActivityIndicatorController.Instance.Tick();
		}
	}

    public void StartGameAnimation()
    {

    }
		
	public void RefreshCoinText(){
		// The total is formatted once and written to the main, in-game and costume panels, so all
		// three show the same value.
		string coinText = Util.ToFormattedThousands(GameProperty.Instance.GetCoin());
		mainPanel.coinText.text = coinText;
		ingamePanel.coinText.text = coinText;
		costumePanel.coinText.text = coinText;
	}

	public void RefreshRubiText(){
		string rubiText = Util.ToFormattedThousands(GameProperty.Instance.GetRubi());
		mainPanel.rubiText.text = rubiText;
		ingamePanel.rubiText.text = rubiText;
		costumePanel.rubiText.text = rubiText;
	}
	
	public void PlayBuyCostumeEffect(){
		Util.GetAudioController().PlaySound(Util.GetAudioController().buyCostume);
		
		Hero hero = FindObjectOfType<Hero>();
		// The effect is parented to the hero's head object with worldPositionStays false, so it
		// keeps its prefab local offset and follows the head.
		Instantiate(FindObjectOfType<PrefebsController>().buyCostumeEffect,hero.headPostionObject.transform,false);
	}

	public void ShowAttendancePanel(){
		attendancePanel.gameObject.SetActive(true);
	}
	
}
