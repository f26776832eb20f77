/*
 * Spawns enemies on a timed schedule read from a nested JSON table, indexed as level, pattern,
 * then sub-wave, and holds the tuning values and persisted settings around it. EmitController
 * walks that table in Update: it spawns one enemy per tick until the sub-wave's count is reached,
 * then moves to the next sub-wave or level, inserting pauses through emitDelay. After the last
 * level it wraps to level 0 and shortens the spacing between spawns. GameController starts,
 * retries and ends a run by enabling, resetting and delaying the emitter. GameProperty backs all
 * saved values with EncryptedPlayerPrefs.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Each entry in wavePattern[level][pattern][subWave] is read for "count", "id", "term" and the
/// optional "pre_delay" and "post_delay".
/// </summary>
public class EmitController : MonoBehaviour {

	public GameObject leftPosition;
	public GameObject rightPosition;
	public GameObject leftEaglePosition;
	public GameObject rightEaglePosition;
	public GameObject leftMinerPostion;
	public GameObject rightMinerPostion;

	/// <summary>
	/// Indexed directly by an entry's "id", so every id in the table must be a valid index here.
	/// </summary>
	public GameObject[] enemysPrefebs;
	float elapseTime=0;
	int currentWaveEnemy=0;

	/// <summary>
	/// Seconds between spawns in the current sub-wave, before weightDelay scales it.
	/// </summary>
	double currentWaveTime=0.4f;
	public int waveLv = 0;
	public int waveType = 0;
	public int waveSubType = 0;
	public int enemyCount = 0;
	/// <summary>
	/// Extra enemies, from 0 to 2, added on top of the current sub-wave's "count".
	/// </summary>
	int randomazieEnemyCount=0;

	/// <summary>
	/// Multiplies the spawn interval. It starts at 1 and drops on each full pass through all
	/// levels, with a floor of 0.4.
	/// </summary>
	public float weightDelay = 1;
	public bool bLeft= false;

	/// <summary>
	/// While this is positive, Update only counts it down and does nothing else. It is the one
	/// mechanism for every pause between sub-waves and levels.
	/// </summary>
	public float emitDelay=0;

	// Use this for initialization
	void Start () {
	}

	/// <summary>
	/// Restarts the schedule at level 0, sub-wave 0, with a random pattern and full spacing. It
	/// leaves emitDelay at 0, so callers that want a pause must set emitDelay after calling this.
	/// </summary>
	public void Reset()
	{
		if(Random.Range(0, 2)==0)
		{
			bLeft=true;
		}else{
			bLeft=false;
		}

		randomazieEnemyCount = 0;

		weightDelay=1;
		// Faces the hero toward the side the first enemy will come from.
		FindObjectOfType<Hero>().bLeftDirection= bLeft;
		enemyCount = 0;

		waveLv = 0;
		waveSubType = 0;
		waveType = Random.Range(0,Melreza.Singleton<GameCenter>.Instance.wavePattern[0].Count);

		currentWaveEnemy=0;
		currentWaveTime =0.4f;
		elapseTime=0;

		emitDelay=0;
	}


	
	// Update is called once per frame
	void Update () {

		if(emitDelay>0)
		{
			emitDelay-=Time.deltaTime;
			return;
		}

		elapseTime+= Time.deltaTime;

		// A tick happens once elapseTime exceeds term × weightDelay. For example, a term of 0.5
		// with weightDelay 0.8 spawns every 0.4 s or more, because the check runs once per frame.
		if(elapseTime>currentWaveTime*weightDelay){

			elapseTime=0;
			bool bContinue = false;

			JsonData json = Melreza.Singleton<GameCenter>.Instance.wavePattern;
			int count = (int)json[waveLv][waveType][waveSubType]["count"];
			// While the sub-wave still has enemies left to emit, control falls through to the
			// spawn code below.
			if(count+randomazieEnemyCount > enemyCount)
			{
			}else
			{
				enemyCount = 0;
				// True when the current pattern has another sub-wave after this one.
				if(json[waveLv][waveType].Count>waveSubType+1)
				{
					// Change subwave
					emitDelay = Melreza.Singleton<GameCenter>.Instance.delayChangeSubType;

					Debug.Log("delay change subtype --->" + Melreza.Singleton<GameCenter>.Instance.delayChangeSubType);
			

					// if finished sub wave type is bomber
					int nextType = (int)json[waveLv][waveType][waveSubType]["id"];
					if(nextType==2)
					{
						// more delay
						emitDelay += Melreza.Singleton<GameCenter>.Instance.delayBomber;
					}

					float postDelay = 0;
					if(json[waveLv][waveType][waveSubType].Keys.Contains("post_delay"))
					{
						postDelay = (float)((double)json[waveLv][waveType][waveSubType]["post_delay"]);
					}

					waveSubType++;

					float preDelay = 0;
					if(json[waveLv][waveType][waveSubType].Keys.Contains("pre_delay"))
					{
						preDelay = (float)((double)json[waveLv][waveType][waveSubType]["pre_delay"]);

					}

					// Worked example: delayChangeSubType 0.8, plus 0.1 because the finished entry
					// has id 2, plus post_delay 0.5, pre_delay 0.3 and the next term 1.0, gives an
					// emitDelay of 2.7.
					currentWaveTime = (double)json[waveLv][waveType][waveSubType]["term"];
					emitDelay = emitDelay + preDelay+postDelay+ (float)currentWaveTime;
					Debug.Log("emit delay -->" + emitDelay);

					// Zeroing the interval makes the first enemy of the new sub-wave spawn on the
					// first frame after emitDelay runs out.
					currentWaveTime=0;
					bContinue =true;
				}else if(json.Count>waveLv+1)
				{
					emitDelay = Melreza.Singleton<GameCenter>.Instance.delayChangeLV;

					// if finished sub wave type is bomber
					int nextType = (int)json[waveLv][waveType][waveSubType]["id"];
					if(nextType==2)
					{
						// more delay
						emitDelay += Melreza.Singleton<GameCenter>.Instance.delayBomber;

					}

					float postDelay = 0;
					if(json[waveLv][waveType][waveSubType].Keys.Contains("post_delay"))
					{
						postDelay = (float)((double)json[waveLv][waveType][waveSubType]["post_delay"]);
					}

					// change wave 
					waveLv++;

					// Each level picks one of its patterns at random, so patterns within a level
					// can hold different numbers of sub-waves.
					waveType = Random.Range(0,json[waveLv].Count);
					waveSubType = 0;

					float preDelay = 0;
					if(json[waveLv][waveType][waveSubType].Keys.Contains("pre_delay"))
					{
						preDelay = (float)((double)json[waveLv][waveType][waveSubType]["pre_delay"]);
						
					}

					currentWaveTime = (double)json[waveLv][waveType][waveSubType]["term"];

					emitDelay = emitDelay + preDelay+postDelay+ (float)currentWaveTime;

					currentWaveTime=0;
					bContinue =true;

				}else
				{
					// With waveDelayWeight 0.2, the multiplier goes 1 → 0.8 → 0.6 → 0.4 and then
					// stays at 0.4 on later passes.
					weightDelay = Mathf.Max(weightDelay-Melreza.Singleton<GameCenter>.Instance.waveDelayWeight, 0.4f);
					emitDelay = 2;

					waveLv=0;
					waveType = Random.Range(0,json[waveLv].Count);
					waveSubType = 0;
					bContinue =true;
				}

				// Uses the newly selected entry, so the bonus count applies to the sub-wave about
				// to start; a smaller sub-wave gets none.
				if((int)json[waveLv][waveType][waveSubType]["count"]>=5)
				{
					randomazieEnemyCount = Random.Range(0,3);
				}else
				{
					randomazieEnemyCount = 0;
				}

				// Every transition branch sets bContinue, so a tick that changes sub-wave, level
				// or pass never spawns an enemy.
				if(bContinue)return;
			}


			// The interval is re-read on every spawn, so the spacing always follows the current
			// entry's term.
			currentWaveEnemy = (int)json[waveLv][waveType][waveSubType]["id"];
			currentWaveTime = (double)json[waveLv][waveType][waveSubType]["term"];

			GameObject prefeb = enemysPrefebs[currentWaveEnemy];

			GameObject left = leftPosition;
			GameObject right = rightPosition;

			if(currentWaveEnemy==4)	// Eagle
			{
				left = leftEaglePosition;
				right = rightEaglePosition;			
			}
			else if(currentWaveEnemy==5)	// Miner
			{
				left = leftMinerPostion;
				right = rightMinerPostion;			
			}

			// Passed to the spawned AI as "level,pattern,subWave,indexInSubWave,type=id".
			string emitSeuenceLog = waveLv+","+waveType+","+waveSubType+","+enemyCount+",type="+currentWaveEnemy;

			if(bLeft)
			{
				GameObject go = (GameObject)Instantiate(prefeb, left.transform.position, Quaternion.identity);
				go.GetComponentInChildren<AIBase>().left=true;
				go.GetComponentInChildren<AIBase>().emitSequenceLog = emitSeuenceLog;
			}else
			{
				// A spawn on the right side uses this rotation instead of the identity rotation
				// used on the left.
				GameObject go = (GameObject)Instantiate(prefeb, right.transform.position, new Quaternion(0,0.5f,0,0));
			
				go.GetComponentInChildren<AIBase>().left=false;
				go.GetComponentInChildren<AIBase>().emitSequenceLog = emitSeuenceLog;
			}




			enemyCount++;
			// The side is picked again after each spawn, with each side equally likely.
			if(Random.Range(0, 2)==0)
			{
				bLeft=true;
			}else{
				bLeft=false;
			}

		}
	}
}
