/*
 * In-game HUD. Enabling it shows the bottom banner ad, the hero's hearts, the coin and ruby
 * totals, and starts the gameplay music. Start shows the tutorial only when it has not been shown
 * before. The two setters update the score text and the rage gauge and button.
 */
using UnityEngine;
using UnityEngine.UI;
using Melreza;

public class InGamePanel : MonoBehaviour {
    public Text scoreText;
    public Text coinText;
    public Text rubiText;

    public GameoverPanel gameoverPanel;
    public GaugeController rageGaugeController;
    public PausePanel pausePanel;

    public GameObject retryPanel;
    public GameObject rootScoreText;

    public TutorialPanel tutorialPanel;

    public Image rageAttackProgressImage;
    public Button rageAttackButton;

    public Animator skillButtonAnimator;

    public InGamePanel()
    {
    }

	void Start () {

        bool showTuto = Singleton<GameProperty>.Instance.GetDidShowTutorial();

        tutorialPanel.gameObject.SetActive(!showTuto);
	
	}
	
	void Update () {
	
	}

    void OnEnable()
    {
        Singleton<AdMobController>.Instance.ShowBottomBanner();
        FindObjectOfType<GameController>().hero.heartRoot.SetActive(true);

        coinText.text = Util.ToFormattedThousands(Singleton<GameProperty>.Instance.GetCoin());
        rubiText.text = Util.ToFormattedThousands(Singleton<GameProperty>.Instance.GetRubi());

        Util.GetAudioController().PlayGamingMusic();
    }

    public void SetScoreText(int socre)
    {
        scoreText.text = socre.ToString();
        // Layer 0 with normalized time 0 restarts the clip even when it is already playing, so
        // every score change replays it.
        scoreText.GetComponent<Animator>().Play("count", 0, 0);
    }

    public void SetRageAttackProgress(float progress)
    {

        // The same threshold drives the button and its effect: 0.995 enables it, while exactly
        // 0.99 does not.
        rageAttackButton.interactable = (progress > 0.99f);

        if (progress > 0.99f)
        {
            skillButtonAnimator.Play("eff_button_on");
        }
        else {
            skillButtonAnimator.Play("eff_button_idle");
        }

        rageAttackProgressImage.fillAmount = progress;

    }
}
