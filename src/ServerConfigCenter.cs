/*
 * Fetches remote game settings on start and keeps this object across scene loads. The JSON reply
 * updates the wave pattern, the attendance timestamp, drop and emit tuning, and ad timing held by
 * other singletons. Coupon codes are checked against the same server, and the reply goes to the
 * CouponPanel. Both requests run as coroutines, so their results arrive frames later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Melreza;

public class ServerConfigCenter : MonoBehaviour {
    string baseURL = "http://config.gameserver.example";	
	void Start () {

        FetchGameConfig();     
        DontDestroyOnLoad(this.gameObject);
    }

    public void FetchGameConfig()
    {
        StartCoroutine(coroutine_config());
    }
    
    IEnumerator coroutine_config()
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("User-Agent", "tabcrush_6");
        // The stored wave version goes in the query. A new wave_version is saved only when the
        // reply carries wave_pattern.
        string fullURL = baseURL + "/config?wave_ver=" + GameProperty.Instance.GetWaveVersion();
        WWW www = new WWW(fullURL, null, headers);

     
        yield return (www);
        
        // A failed request leaves every setting at its current value.
        if (www == null)
        {

        }
        else if (www.error != null)
        {

        }
        else
        {
            string text = www.text;
            JsonData data = LitJson.JsonMapper.ToObject(text);

            //wave_pattern
            if (data.Keys.Contains("wave_pattern"))
            {
                // The pattern is kept twice: as JSON text in GameProperty and as parsed data on
                // GameCenter.
                GameProperty.Instance.SetWavePattern(LitJson.JsonMapper.ToJson(data["wave_pattern"]));
                GameCenter.Instance.wavePattern = data["wave_pattern"];
                GameProperty.Instance.SetWaveVersion((int)data["wave_version"]);
            }

            if (data.Keys.Contains("timestamp"))
            {
                int timestamp = (int)data["timestamp"];
                AttendanceController.Instance.currentUTCTimeStamp = timestamp;
			}

            // From here on, keys are read without a Contains check. LitJson throws on a missing
            // key or the wrong number kind, which ends the coroutine and keeps the values already
            // assigned.
            GameCenter.Instance.rubiDropProbability = (int)data["rubi_drop_ratio"];
            // emit_delays is a three-item array read in order as sub-type change, level change and
            // bomber delay. The (double) cast needs values such as 2.0, because LitJson holds 2 as
            // an int.
            GameCenter.Instance.delayChangeSubType = (float)((double)data["emit_delays"][0]);
            GameCenter.Instance.delayChangeLV = (float)((double)data["emit_delays"][1]);
            GameCenter.Instance.delayBomber = (float)((double)data["emit_delays"][2]);

            GameCenter.Instance.waveDelayWeight = (float)((double)data["wave_delay_weight"]);

            //interstitial_period
            AdMobController.Instance.interstitialADPeriods = data["interstitial_period"];
            // interstitial_delay holds [min, max] in that order.
            AdMobController.Instance.minInterstitialDelay = (double)data["interstitial_delay"][0];
            AdMobController.Instance.maxInterstitialDelay = (double)data["interstitial_delay"][1];
        }
    }

    public void VerifyCoupon(string coupon)
    {
        StartCoroutine(coroutine_verifyCoupon(coupon));
    }
    IEnumerator coroutine_verifyCoupon(string coupon)
    {
        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("User-Agent", "tapcrush");

        // A null coupon is sent as empty, and the code is URL-escaped before it goes into the
        // query.
        WWW www = new WWW(baseURL + "/verifyCoupon?coupon=" + WWW.EscapeURL(coupon ?? string.Empty), null, headers);

        yield return (www);

        // On a network error, the activity indicator is hidden and the network error alert shown.
        if (www == null)
        {

        }
        else if (www.error != null)
        {
            Melreza.Singleton<ActivityIndicatorController>.Instance.Hide();
            Melreza.Singleton<AlertViewController>.Instance.Show(Melreza.Util.LocalizedText("network_error_message"), null);
        }
        else
        {
            Melreza.Singleton<ActivityIndicatorController>.Instance.Hide();

            string text = www.text;
            JsonData data = LitJson.JsonMapper.ToObject(text);

            // Only a reply with a result key reaches the panel, which gets the whole JSON object.
            if (data.Keys.Contains("result"))
            {
                var couponPanel = FindObjectOfType<CouponPanel>();
                couponPanel.RefreshReslut(data);
            }
            else
            {
                Melreza.Singleton<AlertViewController>.Instance.Show(Melreza.Util.LocalizedText("network_error_message"), null);
            }
        }
    }
}
