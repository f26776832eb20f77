using UnityEngine;


using UnityStandardAssets.ImageEffects;

/// <summary>
/// Holds a Blur component for other scripts to use.
/// </summary>
public class MainCamera : MonoBehaviour {

	public Blur blurComponent;
	
	// Use this for initialization
	void Start () {
		      
	}
	

	
	// Update is called once per frame
	void Update () {
	}
}
