/*
 * Lets the player redeem a coupon code. The submit button is enabled only while text is entered.
 * VerifyCoupon shows a busy indicator and passes the code to ServerConfigCenter. RefreshReslut
 * reads a JSON reply to grant coins, rubi or a costume and to show a matching alert.
 */
using UnityEngine;
using LitJson;
using SmartLocalization;
using Melreza;

public class CouponPanel : BackButtonSupportMonoBehaviour {
    public UnityEngine.UI.InputField inputField;
    public UnityEngine.UI.Button submitButton;

    void Start () {
	}

    /// <summary>
    /// This check runs every frame, so the button follows edits to the field without needing input
    /// events.
    /// </summary>
    void Update () {
        submitButton.interactable = inputField.text.Length > 0;
	}


    public void VerifyCoupon(){
        Singleton<ActivityIndicatorController>.Instance.Show();
        ServerConfigCenter scc = GameObject.FindObjectOfType<ServerConfigCenter>();
        scc.VerifyCoupon(inputField.text);
    }

    public void RefreshReslut(JsonData data){
        // A non-string result, or a string other than the three handled values, changes nothing.
        if(data["result"].IsString){
            string res = (string)data["result"];
            if(res == "success"){
                int coin = 0;
                // A key missing from the reply leaves its amount at zero.
                if(data.Keys.Contains("coin")){
                    coin = (int)data["coin"];
                }
                int rubi = 0;
                if(data.Keys.Contains("rubi")){
                    rubi = (int)data["rubi"];
                }
                int costumeID = 0;
                if(data.Keys.Contains("costume_id")){
                    costumeID =(int)data["costume_id"];
                }
                // A costume is granted only when the reply also carries rubi; the alert's callback
                // equips the costume and stores it as the chosen one.
                if(costumeID > 0 && rubi > 0){
                    CostumeInfo costumeInfo = Singleton<CostumeInfoParser>.Instance.GetCostumeInfoByID(costumeID);
                    BackAction();
                    Singleton<ItemManager>.Instance.AddItem(costumeID);
                    GameObject.FindObjectOfType<SettingPanel>().BackAction();
                    Singleton<AlertViewController>.Instance.Show(string.Format(LanguageManager.Instance.GetTextValue("get_costume_and_rubi"),costumeInfo.Name,Util.ToFormattedThousands(rubi)),()=>{
                        GameObject.FindObjectOfType<Hero>().ApplyCostumeByID(costumeID,true);
                        Singleton<GameProperty>.Instance.SetCostumeID(costumeID);
                    });
                }else if(coin > 0 && rubi > 0){
                    // Branch order selects a single alert; for example, coin 100 and rubi 5 with
                    // no costume gives the combined message.
                    Singleton<AlertViewController>.Instance.Show(string.Format(LanguageManager.Instance.GetTextValue("get_both_by_coupon"),Util.ToFormattedThousands(coin),rubi),null);
                }else if(coin > 0){
                    Singleton<AlertViewController>.Instance.Show(string.Format(LanguageManager.Instance.GetTextValue("get_coin_by_coupon"),Util.ToFormattedThousands(coin)),null);
                }else if(rubi > 0){
                    Singleton<AlertViewController>.Instance.Show(string.Format(LanguageManager.Instance.GetTextValue("get_rubi_by_coupon"),Util.ToFormattedThousands(rubi)),null);
                }
                Singleton<GACenter>.Instance.LogEvent("game","use_server_coupon");
                // Coins and rubi are added in every success case, so any coin sent alongside a
                // costume is still granted.
                Singleton<GameProperty>.Instance.AddCoin(coin);
                Singleton<GameProperty>.Instance.AddRubi(rubi);
                // Clearing the field also disables the submit button on the next frame.
                inputField.text = string.Empty;
            }else if(res == "used_coupon"){
                Singleton<AlertViewController>.Instance.Show(LanguageManager.Instance.GetTextValue("alread_used_coupon"),null);
            }else if(res == "invalid"){
                Singleton<AlertViewController>.Instance.Show(LanguageManager.Instance.GetTextValue("invalid_coupon"),null);
            }
        }
    }
}
