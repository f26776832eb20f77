/*
 * Prompt whose message is formatted with the number 3. WatchAD shows a rewarded ad of the
 * CHARGE_RUBI type and then closes the panel.
 */
using UnityEngine;
using Melreza;
using UnityEngine.UI;

public class ChargePanel : BackButtonSupportMonoBehaviour {
    public Text chargeText;

    public ChargePanel()
    {
    }

	void Start () {

        chargeText.text = string.Format(Util.LocalizedText("watch_ads_message"), 3);
	}
	
	void Update () {
	
	}

    public void WatchAD()
    {        
        Singleton<AdMobRewardADController>.Instance.Show(AdMobRewardADController.REWARD_TYPE.CHARGE_RUBI);

        BackAction();
    }
}
