/*
 * Parses the wave table once when the singleton initializes, and holds the delay and probability
 * tuning values that the spawner reads.
 */
using UnityEngine;
using Melreza;
using LitJson;

public class GameCenter : Singleton<GameCenter> {

	public JsonData wavePattern;

	public int gameCount = 0;
	public int totalGameCount = 0;

	public float waveDelayWeight = 0.2f;

	public int rubiDropProbability = 15;

	public float delayChangeSubType = 0.8f;
	public float delayChangeLV = 1.0f;
	public float delayBomber = 0.1f;

	protected override void Initialize ()
	{
		base.Initialize ();

		wavePattern = JsonMapper.ToObject(Singleton<GameProperty>.Instance.GetWavePattern());
	}



}
