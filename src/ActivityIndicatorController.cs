/*
 * Wraps the scene's activity indicator view in a singleton. Show and Hide look up the UIController
 * on each call. Tick, when called every frame, hides the indicator once 7 seconds have passed
 * since the last Show.
 */
using UnityEngine;

using Melreza;

public class ActivityIndicatorController : Singleton<ActivityIndicatorController> {
	float elapseTime =0.0f;
	
	public void Tick(){
		elapseTime +=Time.deltaTime;
		if(elapseTime >=7.0f)
		{
			Hide();
			elapseTime = 0.0f;
		}
	}
	public void Show(){
		elapseTime =0.0f;
		UIController uiController = GameObject.FindObjectOfType<UIController>();
		if(uiController!= null){
			uiController.activityIndicatorView.Show();
		}
	}
	public void Hide(){
		
		UIController uiController = GameObject.FindObjectOfType<UIController>();
		
		if(uiController != null && uiController.activityIndicatorView != null)
		uiController.activityIndicatorView.Hide();
	}
	public bool Opened()
	{
		UIController uiController = GameObject.FindObjectOfType<UIController>();
		if(uiController!= null){
			return uiController.activityIndicatorView.Opened;
		}
		return false;
	}
}
