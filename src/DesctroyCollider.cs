using UnityEngine;

public class DesctroyCollider : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Destroys the parent of whatever enters the trigger, so every collider that can reach it must
	/// have a parent.
	/// </summary>
	void OnTriggerEnter2D(Collider2D c){
		DestroyObject (c.gameObject.transform.parent.gameObject);
	}
}
