/*
 * Scene holder for shared effect prefabs and upgrade sprites, which other scripts find with
 * FindObjectOfType.
 */
using UnityEngine;

public class PrefebsController : MonoBehaviour {
    public GameObject bomeEffect;
	public GameObject buyCostumeEffect;
	public Sprite upgradeOnSprite;
	public Sprite upgradeOffSprite;
	void Start () {
		
	}

	void Update () {
		
	}
}
