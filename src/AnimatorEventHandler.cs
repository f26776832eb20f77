/*
 * Public no-argument methods that destroy or deactivate this object or its parent, or switch on
 * the game controller's emitter and the in-game score text.
 */
using UnityEngine;

public class AnimatorEventHandler : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void DestroyParent(){
		Destroy(gameObject.transform.parent.gameObject);
	}

	public void Destroy(){
		Destroy(gameObject);
	}

	public void ActivateEmitController(){
		GameObject.FindObjectOfType<GameController>().emitController.gameObject.SetActive (true);
		GameObject.FindObjectOfType<UIController> ().ingamePanel.rootScoreText.SetActive (true);
	}

	public void InActiveParent(){
		gameObject.transform.parent.gameObject.SetActive (false);
	}
}
