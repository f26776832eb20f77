/*
 * Typed getters and setters over EncryptedPlayerPrefs, one key constant per saved value, each with
 * the default used when nothing is stored. Initialize must install the encryption keys before any
 * read or write. Some setters also refresh the scene's UI or hero, so they need those objects
 * present in the scene.
 */
using UnityEngine;
using Melreza;

public class GameProperty : Singleton<GameProperty>
{
	public const string REMOVE_ADS = "remove_ads";
	public const string WAVE_PATTERN = "wave_pattern";
	public const string WAVE_VERSION = "wave_version";
	public const string COIN = "coin";
	public const string RUBI = "rubi";
	public const string BEST_SCORE= "best_score";
	public const string TOTAL_SCORE= "total_score";
	public const string BUY_ITMES = "buy_items";
	public const string COSTUME_ID= "costume_id";
	public const string SOUND_ON= "sound_on";
	public const string MUSIC_ON= "music_on";
	public const string OPEN_COSTUME_LIST= "open_costume_list";
	public const string GAME_PLAY_COUNT= "game_count";
	public const string CONNECT_REWARD_COUNT = "connect_reward_count";
	public const string DID_SHOW_TUTORIAL = "did_show_tutorial";
	public const string RANKING = "ranking"; 
	public const string UPGRADE_ATTACKSPEED = "upgrade_attackspeed"; 
	public const string UPGRADE_DEX = "upgrade_dex"; 
	public const string UPGRADE_RAGE= "upgrade_rage"; 
	public const string LANGUAGE_CODE = "language_code"; 
	public const string ACHIVEMENTS_JSONSTRING = "achivements_jsonstring"; 
	public const string MAX_ATTENDANCE_DAYS = "max_attendance_days"; 
	public const string ATTENDANCE_DAYS = "attendance_days"; 
	public const string ATTENDANCE_START_TIMESTAMP = "attendance_start_timestamp"; 


	protected override void  Initialize ()
	{
		// The key array is assigned before any value is read, because every other member goes
		// through EncryptedPlayerPrefs.
		EncryptedPlayerPrefs.keys = new string[5];
		EncryptedPlayerPrefs.keys[0] = "KEY_PLACEHOLDER_0";
		EncryptedPlayerPrefs.keys[1] = "KEY_PLACEHOLDER_1";
		EncryptedPlayerPrefs.keys[2] = "KEY_PLACEHOLDER_2";
		EncryptedPlayerPrefs.keys[3] = "KEY_PLACEHOLDER_3";
		EncryptedPlayerPrefs.keys[4] = "KEY_PLACEHOLDER_4"; 
	}

	public string GetWavePattern()
	{
		// A stored pattern takes priority. When nothing is stored, the table bundled as the
		// "waveInfo" text resource is used.
		if(EncryptedPlayerPrefs.GetString(WAVE_PATTERN).Length>0)
			return EncryptedPlayerPrefs.GetString(WAVE_PATTERN);
		else
			return (Resources.Load("waveInfo") as TextAsset).text;
	}

	public void SetWavePattern(string pattern)
	{
		EncryptedPlayerPrefs.SetString(WAVE_PATTERN, pattern);
	}

	public int GetWaveVersion()
	{
		return EncryptedPlayerPrefs.GetInt(WAVE_VERSION, 0);
	}
	public void SetWaveVersion(int ver)
	{
		EncryptedPlayerPrefs.SetInt(WAVE_VERSION, ver);
	}	

	public int GetCoin()
	{
		return EncryptedPlayerPrefs.GetInt(COIN, 0);
	}

	public void SetCoin(int coin)
	{
		EncryptedPlayerPrefs.SetInt(COIN, coin);

		// Needs a UIController in the loaded scene to show the new total.
		UnityEngine.Object.FindObjectOfType<UIController>().RefreshCoinText();
	}

	/// <summary>
	/// A read-modify-write: 10 added to a stored 90 saves 100. AddRubi works the same way.
	/// </summary>
	public void AddCoin(int value)
	{
		SetCoin(GetCoin()+value);
	}

	public int GetRubi()
	{
		return EncryptedPlayerPrefs.GetInt(RUBI, 0);
	}

	public void SetRubi(int rubi)
	{
		EncryptedPlayerPrefs.SetInt(RUBI, rubi);
		
		UnityEngine.Object.FindObjectOfType<UIController>().RefreshRubiText();
	}
	
	public void AddRubi(int value)
	{
		SetRubi(GetRubi()+value);
	}

	public int GetBestScore()
	{
		return EncryptedPlayerPrefs.GetInt(BEST_SCORE, 0);
	}

	public void SetBestScore(int value)
	{
		EncryptedPlayerPrefs.SetInt(BEST_SCORE, value);
	}



	public string GetBuyItmes()
	{
		return EncryptedPlayerPrefs.GetString(BUY_ITMES, string.Empty);
	}

	public void SetBuyItems(string value)
	{
		EncryptedPlayerPrefs.SetString(BUY_ITMES, value);
	}

	public void SetCostumeID(int id)
	{
		EncryptedPlayerPrefs.SetInt(COSTUME_ID, id);
	}

	public int GetCostumeID()
	{
		// The default costume id matches the only entry in the default open-costume list returned
		// by GetOpenCostumeList.
		return EncryptedPlayerPrefs.GetInt(COSTUME_ID, 10000);
	}

	public bool GetSoundOn()
	{
		return EncryptedPlayerPrefs.GetBool(SOUND_ON, true);
	}
	public void SetSoundOn(bool val)
	{
		EncryptedPlayerPrefs.SetBool(SOUND_ON, val);
		// Sound changes are pushed to the hero's voice source right away. SetMusicOn only saves
		// the flag.
		UnityEngine.Object.FindObjectOfType<Hero>().RefreshVoiceAudioSource();
	
	}

	public bool GetMusicOn()
	{
		return EncryptedPlayerPrefs.GetBool(MUSIC_ON, true);
	}
	public void SetMusicOn(bool val)
	{
		EncryptedPlayerPrefs.SetBool(MUSIC_ON, val);
	}

	public void SetOpenCostumeList(string val)
	{
		EncryptedPlayerPrefs.SetString(OPEN_COSTUME_LIST, val);
	}
	public string GetOpenCostumeList()
	{
		return EncryptedPlayerPrefs.GetString(OPEN_COSTUME_LIST, "[10000]");
	}

	public void SetGamePlayCount(int val)
	{
		EncryptedPlayerPrefs.SetInt(GAME_PLAY_COUNT, val);
	}
	public int GetGamePlayCount()
	{
		return EncryptedPlayerPrefs.GetInt(GAME_PLAY_COUNT);
	}
	public void AddGamePlayCount()
	{
		SetGamePlayCount(GetGamePlayCount()+1);
	}

	
	public void AddTotalScore(int val)
	{
		EncryptedPlayerPrefs.SetInt(TOTAL_SCORE,  Singleton<GameProperty>.Instance.GetTotalScore()+val);
	}
	public int GetTotalScore()
	{
		return EncryptedPlayerPrefs.GetInt(TOTAL_SCORE, 0);
	}


	public int GetConnectRewardCount()
	{
		// Starts at DEFINE.MAX_CONNECTION_GOLD and can never be saved above it, so
		// AddConnectRewardCount on a full count leaves it full.
		return EncryptedPlayerPrefs.GetInt(CONNECT_REWARD_COUNT, DEFINE.MAX_CONNECTION_GOLD);		
	}

	public void SetConnectRewardCount(int val)
	{
		EncryptedPlayerPrefs.SetInt(CONNECT_REWARD_COUNT, Mathf.Min(val, DEFINE.MAX_CONNECTION_GOLD));
	}

	public void AddConnectRewardCount(int val)
	{
		SetConnectRewardCount(GetConnectRewardCount()+val);	
	}
	

	
	public void SetDidShowTutorial(bool val)
	{
		EncryptedPlayerPrefs.SetBool(DID_SHOW_TUTORIAL, val);
	}

	public bool GetDidShowTutorial()
	{
		return EncryptedPlayerPrefs.GetBool(DID_SHOW_TUTORIAL, false);
	}

	public void SetRanking(int val)
	{
		EncryptedPlayerPrefs.SetInt(RANKING, val);	
	}
	
	public int GetRanking()
	{
		return EncryptedPlayerPrefs.GetInt(RANKING, 0);	
	}		

	public void SetUpgradeAttackSpeed(int lv)
	{
		EncryptedPlayerPrefs.SetInt(UPGRADE_ATTACKSPEED, lv);	
	}
	
	public int GetUpgradeAttackSpeed()
	{
		return EncryptedPlayerPrefs.GetInt(UPGRADE_ATTACKSPEED, 0);	
	}	

	public void SetUpgradeDex(int lv)
	{
		EncryptedPlayerPrefs.SetInt(UPGRADE_DEX, lv);	
	}
	
	public int GetUpgradeDex()
	{
		return EncryptedPlayerPrefs.GetInt(UPGRADE_DEX, 0);	
	}	
	public void SetUpgradeRage(int lv)
	{
		EncryptedPlayerPrefs.SetInt(UPGRADE_RAGE, lv);	
	}
	
	public int GetUpgradeRage()
	{
		return EncryptedPlayerPrefs.GetInt(UPGRADE_RAGE, 0);		
	}	

	public string GetLanguageCode()
	{
		return EncryptedPlayerPrefs.GetString(LANGUAGE_CODE, string.Empty);
	}
	
	public void SetLanguageCode(string code)
	{
		EncryptedPlayerPrefs.SetString(LANGUAGE_CODE, code);
	}

	public void SetAchivementsJsonstring(string val)
	{
		EncryptedPlayerPrefs.SetString(ACHIVEMENTS_JSONSTRING, val);	
	}

	public string GetAchivementsJsonstring()
	{
		return EncryptedPlayerPrefs.GetString(ACHIVEMENTS_JSONSTRING, "[]");
	}

	public void SetMaxAttendanceDays(int val)
	{
		EncryptedPlayerPrefs.SetInt(MAX_ATTENDANCE_DAYS, val);		
	}

	public int GetMaxAttendanceDays()
	{
		return EncryptedPlayerPrefs.GetInt(MAX_ATTENDANCE_DAYS, 1);			
	}

	public void SetAttendanceDays(int val)
	{
		// The maximum only grows. With a max of 3, saving 5 sets the max to 5, while saving 2
		// leaves it at 3.
		if(GetMaxAttendanceDays() < val)
		{
			SetMaxAttendanceDays(val);
		}
	
		EncryptedPlayerPrefs.SetInt(ATTENDANCE_DAYS, val);		
	}

	public int GetAttendanceDays()
	{
		return EncryptedPlayerPrefs.GetInt(ATTENDANCE_DAYS, 0);			
	}

	public void SetAttendanceStartTimestamp(double timestamp)
	{
		// Stored as text and parsed back with double.Parse.
		EncryptedPlayerPrefs.SetString(ATTENDANCE_START_TIMESTAMP, timestamp.ToString());	
	}

	public double GetAttendanceStartTimestamp()
	{
		string data = EncryptedPlayerPrefs.GetString(ATTENDANCE_START_TIMESTAMP, string.Empty);
		
		// Returns 0 when no timestamp has been saved.
		if(data.Length>0)
			return double.Parse(data);
		else
			return 0;	
	}
}
