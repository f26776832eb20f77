using UnityEngine;
using SmartLocalization;

/// <summary>
/// Buttons wired to SPShareUtility with fixed share strings.
/// </summary>
public class ShareTest : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Share()
    {
        SPShareUtility.ShareMedia("galaxysaga", "download galaxysaga");
    }

    public void ShareFacebook()
    {
        SPShareUtility.FacebookShare("galaxysaga");

    }

    public void ShareTwitter()
    {
        SPShareUtility.TwitterShare("AAAA");
    }
}
