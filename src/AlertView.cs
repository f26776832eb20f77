/*
 * Handles an alert dialog's buttons. Each click runs its optional callback first, while the dialog
 * is still active, and then deactivates the dialog's game object.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Melreza;

using SmartLocalization;

public class AlertView : MonoBehaviour{

	public Text titleText;
	public Text cancelText;
	public Text okText;

	public Action okAction;
	public Action cancelAction;
	
	public GameObject confirmRootPanel;
	public GameObject okRootPanel;
	
	public void okButtonClicked()
	{
		if(okAction != null)
		{
			okAction.Invoke();
		}
		
		
		Hide();
	}
	
	public void cancelButtonClicked()
	{
		if(cancelAction != null)
		{
			cancelAction.Invoke();
		}
		
		Hide();
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
