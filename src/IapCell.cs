/*
 * One row of the purchase list. SetIapInfo shows the reward amount, a red bonus when one exists,
 * and the price text supplied by the Purchaser. Buy passes the row's universal type to the
 * Purchaser.
 */
using UnityEngine;
using UnityEngine.UI;
using Melreza;

public class IapCell : MonoBehaviour {

    IapInfo iapInfo;
    public Text daimondText;
    public Text priceText;

    public IapCell()
    {
    }

    void Start()
    {


    }

    void Update()
    {
    }

    public void SetIapInfo(IapInfo info)
    {

        this.iapInfo = info;
        this.daimondText.text = "x" + info.reward;

        // Rich-text colour tag: reward 100 with bonus 20 gives "x100<color=red> +20</color>".
        if (info.bonus > 0)
        {
            daimondText.text += "<color=red> +" + info.bonus + "</color>";
        }

        priceText.text = FindObjectOfType<Purchaser>().LocalizedPriceByUniversialType(info.iapUniversialType);
    }

    public void Buy()
    {
        Debug.Log("iap universaltype -->" + iapInfo.iapUniversialType);
        FindObjectOfType<Purchaser>().BuyCoinByUniversialType(iapInfo.iapUniversialType);
    }


}
