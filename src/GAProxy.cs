using UnityEngine;
using Melreza;

public class GAProxy : MonoBehaviour
{

	// Use this for initialization
	void Start () 
	{

	}

	// Update is called once per frame
	void Update () 
	{
	}

	public void ReportUIAction(string action)
	{
		// Adds the "ui_" prefix, so "play" is logged as "ui_play" under "game".
		Singleton<GACenter>.Instance.LogSimpleEvent ("ui_" + action);
	}
}
