/*
 * Game-over screen. Show bumps the game counters, shows an interstitial ad, stores a new best
 * score, adds to the total score, and reports analytics and the leaderboard before playing the
 * entrance animation. StartScoreCounter starts NumberCounter from 0 to the score, and Update
 * copies its current value into the text on every frame. The main camera stays blurred while the
 * panel is enabled, and Back returns to the main screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Melreza;

public class GameoverPanel : BackButtonSupportMonoBehaviour
{

    public Text scoreText;
    public Text bestScoreText;
    public GameObject newReword;

    public NumberCounter numberCounter;

    public GameoverPanel()
    {

    }

    void Start()
    {
    }

    void Update()
    {
        scoreText.text = numberCounter.currentNumber().ToString();
    }

    public override void BackAction()
    {
        FindObjectOfType<GameController>().GotoMain();

        base.BackAction();
    }

    void OnEnable()
    {
        base.OnEnable();

        FindObjectOfType<GameController>().mainCamera.blurComponent.enabled = true;
    }

    void OnDisable()
    {
        base.OnDisable();

        // Each reference is checked for null before it is used, so disabling does not fail when
        // the controller or blur component is absent.
        if (FindObjectOfType<GameController>() != null)
            if (FindObjectOfType<GameController>().mainCamera.blurComponent != null)
                FindObjectOfType<GameController>().mainCamera.blurComponent.enabled = false;

    }

    public void StartScoreCounter()
    {
        int score = FindObjectOfType<GameController>().Score;

        numberCounter.StartCount(0, score, 0.3f);
    }

    public void Show()
    {
        Singleton<GameCenter>.Instance.gameCount++;
        Singleton<GameCenter>.Instance.totalGameCount++;
        
        ShowInterstitial();

        gameObject.SetActive(true);

        int score = FindObjectOfType<GameController>().Score;
        // Only a strictly higher score counts as a new best; a tie shows no reward mark.
        if (Singleton<GameProperty>.Instance.GetBestScore() < score)
        {
            Singleton<GameProperty>.Instance.SetBestScore(score);
            Singleton<GACenter>.Instance.LogSimpleEvent("game_best_record");
            newReword.SetActive(true);
            Singleton<GooglePlayServiceController>.Instance.CheckAchivementForCombo(score);
        }
        else
        {
            newReword.SetActive(false);
        }

        // Every game's score is added to the total, whether or not it is a new best.
        Singleton<GameProperty>.Instance.AddTotalScore(score);

        Singleton<GACenter>.Instance.LogEventValue("gameover", "score", score);

        // Read after the possible update above, so it shows the new best.
        bestScoreText.text = "best score " + Singleton<GameProperty>.Instance.GetBestScore();

        Singleton<GooglePlayServiceController>.Instance.RecordScore(score);

        GetComponent<Animator>().Play("gameover_start");
    }

    void ShowInterstitial()
    {
        Singleton<AdMobController>.Instance.ShowInterstitial();

    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
