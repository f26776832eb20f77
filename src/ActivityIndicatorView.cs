using UnityEngine;

/// <summary>
/// The busy indicator shown over the screen; open while its object is active.
/// </summary>
public class ActivityIndicatorView : MonoBehaviour {

	public bool Opened{
		get{ return gameObject.activeSelf; }
	}

	public void Show(){
		gameObject.SetActive(true);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}
}
