/*
 * Shows one upgrade track, chosen by upgradeType. It displays the next level's gold and diamond
 * prices, or a max marker when there is no next level, plus one pip per child of
 * progressParentView, lit for each level reached. Each buy method checks the balance against the
 * next level's price, raises the level through OnLevelup, which also refreshes the cell, and then
 * deducts a price.
 */
using UnityEngine;
using UnityEngine.UI;
using Melreza;

public class UpgradeCell : MonoBehaviour {

    UpgradeInfo currentUpgradeInfo;
    UpgradeInfo nextUpgradeInfo;
    public Text goldText;
    public Text daimondText;
    public Text constraintScoreText;
    public UpgradeInfo.TYPE upgradeType;

    public GameObject progressParentView;
    public GameObject maxButton;

    public UpgradeCell()
    {
    }

	void Start () {
        RefreshUpgradeInfo();
	}

    void Update()
    {
    }

    public void RefreshUpgradeInfo()
    {
        currentUpgradeInfo = Singleton<UpgradeInfoParser>.Instance.GetCurrentUpgradeInfoBytype(upgradeType);
        nextUpgradeInfo = Singleton<UpgradeInfoParser>.Instance.GetNextUpgradeInfoBytype(upgradeType);

        // A null next level means the maximum level; the price texts then keep their previous
        // values.
        if (nextUpgradeInfo == null)
        {
            maxButton.SetActive(true); 

        }else {
            maxButton.SetActive(false);
            goldText.text = nextUpgradeInfo.gold.ToString();
            daimondText.text = nextUpgradeInfo.diamond.ToString();
        }

        int currentUpgradeLevel = Singleton<UpgradeInfoParser>.Instance.GetUpgradeLevel(upgradeType);


        for (int i = 0; i < progressParentView.transform.childCount; i++)
        {

            Transform t = progressParentView.transform.GetChild(i);

            // Pips light from the first child: level 2 lights children 0 and 1.
            bool isOn = (currentUpgradeLevel > i);
            if (isOn)
            {
                t.GetComponent<Image>().sprite = FindObjectOfType<PrefebsController>().upgradeOnSprite;
            }
            else {
                t.GetComponent<Image>().sprite = FindObjectOfType<PrefebsController>().upgradeOffSprite;

            }

        }
    }

    public void BuyUsingGold()
    {
        //강화 최대치에서는 아무것도 하지 않게 처리 한다
       if (nextUpgradeInfo == null) return;

        int coin = Singleton<GameProperty>.Instance.GetCoin();

        // Too little gold only shows an alert, whereas too few diamonds opens the purchase panel
        // instead.
        if (coin < nextUpgradeInfo.gold)
        {

            Singleton<AlertViewController>.Instance.Show(Util.LocalizedText("not_enough_money"));
            return;
        }

        // Order matters: OnLevelup reloads currentUpgradeInfo, so the deduction below uses the
        // entry the parser reports for the newly reached level, not the nextUpgradeInfo price that
        // was checked.
        OnLevelup();
        Singleton<GameProperty>.Instance.AddCoin(-currentUpgradeInfo.gold);
    }

    public void BuyUsingDaimond()
    {

        //강화 최대치에서는 아무것도 하지 않게 처리 한다
        if (nextUpgradeInfo == null) return;

        int rubi = Singleton<GameProperty>.Instance.GetRubi();

        if (rubi < nextUpgradeInfo.diamond)
        {
            FindObjectOfType<UIController>().iapPanel.gameObject.SetActive(true);
            return;
        }

        // Same order as the gold path: the level is raised and the cell refreshed before the
        // diamond price is read.
        OnLevelup();
        Singleton<GameProperty>.Instance.AddRubi(-currentUpgradeInfo.diamond);
    }

    void OnLevelup()
    {
        Util.GetAudioController().PlaySound(Util.GetAudioController().upgrade);

        // Only these three types are handled; any other upgradeType plays the sound and refreshes
        // without raising a level.
        if (upgradeType == UpgradeInfo.TYPE.ATTACK_SPEED)
        {
            int level = Singleton<GameProperty>.Instance.GetUpgradeAttackSpeed() + 1;
            Singleton<GameProperty>.Instance.SetUpgradeAttackSpeed(level);

            Singleton<GACenter>.Instance.LogSimpleEvent("upgrade_attackspeed_lv" + level);
        }
        else if (upgradeType == UpgradeInfo.TYPE.DEX)
        {
            int level = Singleton<GameProperty>.Instance.GetUpgradeDex() + 1;
            Singleton<GACenter>.Instance.LogSimpleEvent("upgrade_dex_lv" + level);

            Singleton<GameProperty>.Instance.SetUpgradeDex(level);

        }
        else if (upgradeType == UpgradeInfo.TYPE.RAGE)
        {

            int level = Singleton<GameProperty>.Instance.GetUpgradeRage() + 1;
            Singleton<GameProperty>.Instance.SetUpgradeRage(level);
            Singleton<GACenter>.Instance.LogSimpleEvent("upgrade_rage_lv" + level);
        }

        // Reloads prices, the max marker and pips so the cell shows the next step at once.
        RefreshUpgradeInfo();
    }

}
