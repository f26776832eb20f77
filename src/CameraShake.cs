using UnityEngine;

/// <summary>
/// Shakes its transform around where it stands for a while, then puts it back.
/// </summary>
public class CameraShake : MonoBehaviour {
	float shakeAmount;
	float remainTime;
	Vector3 originalPosition;
	bool shaking;

	public void ShakeCamera(float amount, float seconds){
		if(!shaking){
			originalPosition = transform.localPosition;
		}
		shaking = true;
		shakeAmount = amount;
		remainTime = seconds;
	}

	void Update(){
		if(!shaking){
			return;
		}
		remainTime -= Time.deltaTime;
		if(remainTime <= 0){
			shaking = false;
			transform.localPosition = originalPosition;
			return;
		}
		// The amount is in hundredths of a unit.
		float range = shakeAmount * 0.01f;
		transform.localPosition = originalPosition + new Vector3(Random.Range(-range, range), Random.Range(-range, range), 0);
	}
}
