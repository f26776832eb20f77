using UnityEngine;

/// <summary>
/// Counts from one number to another over a time, frame by frame.
/// </summary>
public class NumberCounter : MonoBehaviour {
	int from;
	int to;
	float duration;
	float elapseTime;
	int current;

	public void StartCount(int from, int to, float seconds){
		this.from = from;
		this.to = to;
		duration = seconds;
		elapseTime = 0;
		current = from;
	}

	void Update(){
		if(current == to){
			return;
		}
		elapseTime += Time.deltaTime;
		float u = duration > 0 ? Mathf.Min(1f, elapseTime / duration) : 1f;
		current = from + (int)((to - from) * u);
	}

	public int currentNumber(){
		return current;
	}
}
