/*
 * Costume shop screen. While it is enabled, the hero is moved under a render-texture camera,
 * enlarged, and the main camera is blurred; on disable the hero goes back under the background at
 * its game position and scale. Previous and Next step the hero through the costume list with
 * wraparound. SetCostume then updates the labels and chooses the mission, price or embedded layout
 * by costume type. Locked costumes are grayscale with Select hidden. Back restores the saved
 * costume, while Select saves the costume being shown.
 */
using UnityEngine;
using Melreza;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class CostumePanel : BackButtonSupportMonoBehaviour
{

    /// <summary>
    /// Used to show the main panel again when the shop is left.
    /// </summary>
    public UIController uiController;

    public GameObject renderTextureCamera;
    public Background backgroud;

    public Text nameText;
    public Text coinText;
    public Text rubiText;
    public Text indexText;

    public Image rubiMarkImage;
    public Image coinMarkImage;

    public Button pricebleButton;
    public Button missionableButton;

    public Button selectButton;

    public Text pricebleText;

    public Text missionableText;
    public Text missionStateText;
    public GaugeController missionGaugeView;

    public GameObject newMark;

    /// <summary>
    /// The costume currently shown; Select saves its id.
    /// </summary>
    CostumeInfo costumeInfo;

    public CostumePanel()
    {

    }

    void Start()
    {
    }

    void Update()
    {

    }

    void OnEnable()
    {
        base.OnEnable();

        FindObjectOfType<UIController>().RefreshRubiText();
        FindObjectOfType<UIController>().RefreshCoinText();

        renderTextureCamera.SetActive(true);

        FindObjectOfType<GameController>().mainCamera.blurComponent.enabled = true;

        GameObject hero = FindObjectOfType<Hero>().gameObject;

        // With worldPositionStays false, the local position and scale set below are relative to
        // the render-texture camera.
        hero.transform.SetParent(renderTextureCamera.transform, false);

        // OnDisable must undo this placement; it restores the in-game values (0, -1.94, 10) at
        // scale 0.5.
        hero.transform.localPosition = new Vector3(0f, -0.76f, 10);
        hero.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);

        // Shows whatever costume the hero is wearing right now, which can be one applied by
        // Previous or Next earlier.
        SetCostume(FindObjectOfType<Hero>().costumeInfo);
    }

    void OnDisable()
    {
        base.OnDisable();

        GameObject hero = FindObjectOfType<Hero>().gameObject;
        // Returned under the background, so the in-game values below are again local to that
        // parent.
        hero.transform.SetParent(backgroud.gameObject.transform, false);

        hero.transform.localPosition = new Vector3(0f, -1.94f, 10);
        hero.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);

        FindObjectOfType<GameController>().mainCamera.blurComponent.enabled = false;
        renderTextureCamera.SetActive(false);

    }

    public void Show()
    {

    }

    public void Hide()
    {

    }

    public override void BackAction()
    {
        base.BackAction();


        gameObject.SetActive(false);
        FindObjectOfType<Background>().GetComponent<Animator>().Play("exit_shop");
        uiController.mainPanel.gameObject.SetActive(true);


        // Leaving without selecting reapplies the saved costume id, dropping anything applied by
        // Previous or Next.
        Hero hero = FindObjectOfType<Hero>();
        hero.ApplyCostumeByID(Singleton<GameProperty>.Instance.GetCostumeID(), false);
    }

    /// <summary>
    /// Saves the shown costume and leaves the shop the same way Back does, but without reapplying a
    /// costume, so the hero keeps the one shown. The select button is visible only for owned or
    /// EMBEDED costumes.
    /// </summary>
    public void Select()
    {
        Singleton<GameProperty>.Instance.SetCostumeID(costumeInfo.id);

        gameObject.SetActive(false);
        FindObjectOfType<Background>().GetComponent<Animator>().Play("exit_shop");
        uiController.mainPanel.gameObject.SetActive(true);

    }

    public void Previous()
    {
        Hero hero = FindObjectOfType<Hero>();

        // Relies on the costume's index matching its position in infoList.
        int index = hero.costumeInfo.index;

        // Wraps backward: with 5 costumes, index 0 goes to 4.
        if (index > 0)
        {
            index--;
        }
        else
        {
            index = Singleton<CostumeInfoParser>.Instance.infoList.Count - 1;
        }

        CostumeInfo info = Singleton<CostumeInfoParser>.Instance.infoList[index];

        hero.ApplyCostumeByID(info.id, true);
        SetCostume(info);
    }

    public void Next()
    {
        Hero hero = FindObjectOfType<Hero>();


        int index = hero.costumeInfo.index;

        // Wraps forward: with 5 costumes, index 4 goes to 0.
        if (index < Singleton<CostumeInfoParser>.Instance.infoList.Count - 1)
        {
            index++;
        }
        else
        {
            index = 0;
        }

        CostumeInfo info = Singleton<CostumeInfoParser>.Instance.infoList[index];

        hero.ApplyCostumeByID(info.id, true);
        SetCostume(info);
    }

    public void Buy()
    {
        // Buys the costume the hero is wearing, which is the one being viewed, not necessarily
        // costumeInfo.
        CostumeInfo info = FindObjectOfType<Hero>().costumeInfo;

        string message = string.Format(Util.LocalizedText("buy_confirm_message"), info.Name);

        // Mission and EMBEDED types match no case here, so Buy does nothing for them.
        switch (info.type)
        {
            case CostumeInfo.TYPE.GOLD:
                {
                    int coin = Singleton<GameProperty>.Instance.GetCoin();

                    if (coin >= info.typeValue)
                    {
                        // The price check above only decides whether to ask; the actual spending
                        // happens in this callback once the user confirms.
                        Singleton<AlertViewController>.Instance.Confirm(message, () =>
                        {
                            // The balance is read again here, because the callback runs later and
                            // the earlier value may be stale.
                            Singleton<GameProperty>.Instance.SetCoin(Singleton<GameProperty>.Instance.GetCoin() - info.typeValue);
                            Singleton<ItemManager>.Instance.AddItem(info.id);
                            SetCostume(info);
                            uiController.PlayBuyCostumeEffect();


                            Singleton<GACenter>.Instance.LogSimpleEvent("buy_goldcostume_" + info.id);
                        }, null);

                    }
                    else {
                        // Too few coins only shows an alert, whereas too few rubies opens the
                        // purchase panel instead.
                        Singleton<AlertViewController>.Instance.Show(Util.LocalizedText("not_enough_money"));
                    }

                }
                break;
            case CostumeInfo.TYPE.RUBI:
                {
                    int rubi = Singleton<GameProperty>.Instance.GetRubi();

                    if (rubi >= info.typeValue)
                    {
                        Singleton<AlertViewController>.Instance.Confirm(message, () =>
                        {
                            Singleton<GameProperty>.Instance.SetRubi(Singleton<GameProperty>.Instance.GetRubi() - info.typeValue);
                            Singleton<ItemManager>.Instance.AddItem(info.id);
                            SetCostume(info);
                            uiController.PlayBuyCostumeEffect();

                            Singleton<GACenter>.Instance.LogSimpleEvent("buy_rubicostume_" + info.id);

                        }, null);

                    }
                    else {
                        FindObjectOfType<UIController>().iapPanel.gameObject.SetActive(true);
                    }

                }
                break;
        }
    }


    /// <summary>
    /// Owned items, as reported by ContainOpenItem, render in colour and can be selected; anything
    /// else is grayscale with Select hidden.
    /// </summary>
    void CheckGrayScaleFiltter(int code)
    {

        if (Singleton<ItemManager>.Instance.ContainOpenItem(code))
        {
            renderTextureCamera.GetComponent<Grayscale>().enabled = false;
            selectButton.gameObject.SetActive(true);
        }
        else {
            renderTextureCamera.GetComponent<Grayscale>().enabled = true;
            selectButton.gameObject.SetActive(false);
        }

    }

    void SetCostume(CostumeInfo info)
    {

        // Cleared first; SetMissionState may turn it back on.
        newMark.SetActive(false);

        costumeInfo = info;

        // Runs before the type switch, so the EMBEDED case can still force Select visible even if
        // the item was never added.
        CheckGrayScaleFiltter(info.id);

        nameText.text = info.Name;
        // Shown 1-based: index 0 of 12 costumes gives "1/12".
        indexText.text = (info.index + 1).ToString() + "/" + Singleton<CostumeInfoParser>.Instance.infoList.Count.ToString();
        switch (info.type)
        {

            case CostumeInfo.TYPE.BEST_SCORE:
            case CostumeInfo.TYPE.TOTAL_SCORE:
            case CostumeInfo.TYPE.ATTENDANCE:
                SetMissionState(info);
                break;
            case CostumeInfo.TYPE.GOLD:
            case CostumeInfo.TYPE.RUBI:
                SetPricebleState(info);
                break;

            case CostumeInfo.TYPE.EMBEDED:
                missionableButton.gameObject.SetActive(false);
                pricebleButton.gameObject.SetActive(false);
                selectButton.gameObject.SetActive(true);
                break;

        }

    }

    /// <summary>
    /// Shows progress toward a score or attendance goal, and grants the costume when the goal is
    /// met.
    /// </summary>
    void SetMissionState(CostumeInfo info)
    {
        missionableButton.gameObject.SetActive(true);
        pricebleButton.gameObject.SetActive(false);

        float portion = 0f;

        if (info.type == CostumeInfo.TYPE.BEST_SCORE)
        {
            // The ratio is capped at 1: best score 500 against 1000 gives 0.5, and 1500 gives 1.
            portion = Mathf.Min(1f, (float)Singleton<GameProperty>.Instance.GetBestScore() / (float)info.typeValue);

            missionableText.text = Util.LocalizedText("best_score") +
                ": " +
                Util.ToFormattedThousands(info.typeValue);

            missionStateText.text = Util.ToFormattedThousands(Singleton<GameProperty>.Instance.GetBestScore());

        }
        else if (info.type == CostumeInfo.TYPE.TOTAL_SCORE)
        {
            portion = Mathf.Min(1f, (float)Singleton<GameProperty>.Instance.GetTotalScore() / (float)info.typeValue);

            missionableText.text = Util.LocalizedText("total_score") +
                ": " +
                Util.ToFormattedThousands(info.typeValue);

            missionStateText.text = Util.ToFormattedThousands(Singleton<GameProperty>.Instance.GetTotalScore());

        }
        else if (info.type == CostumeInfo.TYPE.ATTENDANCE)
        {
            portion = Mathf.Min(1f, (float)Singleton<GameProperty>.Instance.GetMaxAttendanceDays() / (float)info.typeValue);

            missionableText.text = "ATTENDANCE: " + info.typeValue + "days";


            missionStateText.text = Singleton<GameProperty>.Instance.GetMaxAttendanceDays().ToString();

        }

        // Appends the target to whichever current value was set above, giving "current / target".
        missionStateText.text += " / " + Util.ToFormattedThousands(info.typeValue);

        // The exact check works because Min returns exactly 1 when capped. Reaching the goal
        // unlocks the item simply by viewing it, and the new mark appears only if the item was not
        // yet owned.
        if (portion == 1) {

            if (!Singleton<ItemManager>.Instance.ContainOpenItem(info.id))
            {
                newMark.SetActive(true);
            }

            Singleton<ItemManager>.Instance.AddItem(info.id);

            // Checked again so the colour and the Select button reflect the item just added.
            CheckGrayScaleFiltter(info.id);
        }

        missionGaugeView.SetPortion(portion);

    }

    void SetPricebleState(CostumeInfo info)
    {

        missionableButton.gameObject.SetActive(false);
        // The price button is hidden once the costume is owned.
        pricebleButton.gameObject.SetActive(!Singleton<ItemManager>.Instance.ContainOpenItem(info.id));

        pricebleText.text = info.typeValue.ToString();
        if (info.type == CostumeInfo.TYPE.GOLD)
        {
            rubiMarkImage.gameObject.SetActive(false);
            coinMarkImage.gameObject.SetActive(true);
        }
        else {
            rubiMarkImage.gameObject.SetActive(true);
            coinMarkImage.gameObject.SetActive(false);
        }
    }

}
