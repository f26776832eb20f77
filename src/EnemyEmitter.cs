using UnityEngine;

/// <summary>
/// Has no behaviour; spawning is done by EmitController.
/// </summary>
public class EnemyEmitter : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
