/*
 * Main menu panel that shows currency, best and total scores, sign-in state and leaderboard rank.
 * Start sets the initial labels; OnEnable re-reads everything from GameProperty on each
 * activation. SetRank updates the rank label and sprite and stores the rank, so the next call can
 * show the change.
 */
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using Melreza;

public class MainPanel : MonoBehaviour {
    public GameObject grayRankButton;
    public GameObject greenRankButton;
    public GameObject grayAchivementButton;
    public GameObject greenAchivementButton;
	public GameObject shopNewMark;
    public GameObject rankActivityIndicatorView;
    
	public Button rewardButton; public Text rankText;
    public Text bestScoreText;
	public Text coinText;
	public Text rubiText;
	public Text rewardText;
    public Text totalScoreText;

    public Image rankImage;
    public Sprite[] rankSprites;

	void Start () {
        // Shows the gray or the green button pair depending on whether the player is authenticated
        // right now.
        ToggleGPGButtons(GooglePlayServiceController.Instance.IsAuthenticate);

        rankText.text = Util.LocalizedText ("rank") + "  -";
		bestScoreText.text = Util.LocalizedText("best_score") + ": " + Util.ToFormattedThousands (GameProperty.Instance.GetBestScore ());
		totalScoreText.text = Util.LocalizedText("total_score") + ": " + Util.ToFormattedThousands (GameProperty.Instance.GetTotalScore ());

        rankImage.gameObject.SetActive(false);
	}

	void Update () {
	
	}

	void OnEnable() {
		// This runs on every activation, so the labels pick up any changes made while the panel
		// was inactive.
		AdMobController.Instance.ShowBottomBanner ();

		coinText.text = GameProperty.Instance.GetCoin ().ToString ();
		rubiText.text = GameProperty.Instance.GetRubi ().ToString ();
		bestScoreText.text = Util.LocalizedText("best_score") + ": " + Util.ToFormattedThousands (GameProperty.Instance.GetBestScore ());
		totalScoreText.text = Util.LocalizedText("total_score") + ": " + Util.ToFormattedThousands (GameProperty.Instance.GetTotalScore ());

        Util.GetAudioController().PlayMainMusic();
		shopNewMark.SetActive(ItemManager.Instance.DiscoverNewCostume());
        RefreshReward();
        

	}

    /// <summary>
    /// Goes through SetRank, so it also overwrites the stored ranking with 5.
    /// </summary>
    public void TestRankText()
    {
        SetRank(5);
    }

    public void SetRank(int rank)
    {
        rankActivityIndicatorView.SetActive(false);
        if (rank <= 0)
        {
            rankText.text = Util.LocalizedText("rank") + " -";
        }
        else
        {
            rankText.text = Util.LocalizedText("rank") + rank;
        }
        // A stored ranking of 0 means none has been saved, so no arrow is added. Lower is better:
        // stored 12 and new 7 give difRank 5 and a red ▲5.
        if (GameProperty.Instance.GetRanking() != 0)
        {
            int difRank = GameProperty.Instance.GetRanking() - rank;
            if (difRank > 0)
            {
                rankText.text += "(<color=red>▲" + Mathf.Abs(difRank) + "</color>)";
            }
            else if (difRank < 0)
            {
                rankText.text += "(<color=aqua>▼" + Mathf.Abs(difRank) + "</color>)";
            }
        }
        GameProperty.Instance.SetRanking(rank);
        rankImage.gameObject.SetActive(true);
        // Tiers: 1, 2-10, 11-50, 51-100, 101-300, 301-500, over 500; rankSprites needs at least
        // seven entries.
        int idx = 6;
        // Only upper bounds are tested, so a rank of 0 or below takes index 1, and any rank over
        // 1000 keeps the default 6.
        if (rank == 1)
        {
            idx = 0;
        }
        else if (rank <= 10)
        {
            idx = 1;
        }
        else if (rank <= 50)
        {
            idx = 2;
        }
        else if (rank <= 100)
        {
            idx = 3;
        }
        else if (rank <= 300)
        {
            idx = 4;
        }
        else if (rank <= 500)
        {
            idx = 5;
        }
        else if (rank <= 1000)
        {
            idx = 6;
        }
        rankImage.sprite = rankSprites[idx];
    }

    public void ToggleGPGButtons(bool bLogin)
    {
        // Exactly one of each pair is active: gray when signed out, green when signed in.
        grayRankButton.SetActive(!bLogin);
        grayAchivementButton.SetActive(!bLogin);

        greenRankButton.SetActive(bLogin);
        greenAchivementButton.SetActive(bLogin);
    }

	public void RewardButtonAction() {
        

		// Each press spends one stored reward charge; with none left, the press does nothing.
		if (GameProperty.Instance.GetConnectRewardCount () > 0) {
			GameProperty.Instance.AddConnectRewardCount (-1);

			// The int overload excludes 1000, giving 0-999, so rubiDropProbability acts as
			// per-mille: 50 drops rubi on 50 of 1000 outcomes.
			int drop = UnityEngine.Random.Range (0, 1000);

			int rubiDrop = GameCenter.Instance.rubiDropProbability;

			if (drop < rubiDrop) {
				FindObjectOfType<GameController> ().DropRubi (FindObjectOfType<Hero> ().headPostionObject.transform.position);
			} else {
				FindObjectOfType<GameController> ().DropCoin (FindObjectOfType<Hero> ().headPostionObject.transform.position);
			}

			RefreshReward ();
		}
	}

	public void RefreshReward() {
	}
}
