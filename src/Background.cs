/*
 * Drives the backdrop: it shows one randomly chosen background at start and plays the shop and
 * battle transitions on its Animator.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	public GameObject[] backgrounds;
	public GameObject leftMoleCenter;
	public GameObject rightMoleCenter;
	public CameraShake backgroundShake;
	void Start () {
		ChangeRandomBackground();
	}

	void Update () {
	}

	public void PlayEnterShopAnimation(){
		GetComponent<Animator>().Play("enter_shop");
	}
	public void PlayExitShopAnimation(){
		GetComponent<Animator>().Play("exit_shop");
	}

	public void PlayEnterBattleAnimation(){
		GetComponent<Animator>().Play("enter_battle");
		GameObject.FindObjectOfType<UIController>().ingamePanel.gameObject.SetActive(true);
	}
	public void ChangeRandomBackground(){
		foreach(GameObject g in backgrounds){
			g.SetActive(false);
		}
		// Integer Random.Range excludes its maximum, so count always falls between 0 and Length-1.
		int count = Random.Range(0,backgrounds.Length);
		backgrounds[count].SetActive(true);
	}
}
