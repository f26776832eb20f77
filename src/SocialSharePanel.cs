/*
 * Share panel that passes one fixed link text to generic, Facebook and Twitter share calls.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialSharePanel : BackButtonSupportMonoBehaviour {
    public Button facebookButton;
    public Button twitterButton;
    public Button instagramButton;

    string shareText;
    
	// Use this for initialization
	void Start () {

        // Set here rather than where it is declared, so the share methods get null if they run
        // before Start.
        shareText = "http://studio.example/kingofsmash";
    }
	
	// Update is called once per frame
	void Update () {
	    
	}


    public void Share()
    {
        SPShareUtility.ShareMedia("KingOfSmash", "Welcome to KING OF SMASH!\n" + shareText);
    }

    public void ShareFacebook()
    {
        SPShareUtility.FacebookShare(shareText);
        
    }

    public void ShareTwitter()
    {
        SPShareUtility.TwitterShare(shareText);
    }
}
