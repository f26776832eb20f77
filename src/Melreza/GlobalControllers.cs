/*
 * Shared constants and plain data records: tag strings, a reward cap, and info classes for
 * enemies, in-app purchases, upgrades, costumes and languages, whose display names come from
 * Util.LocalizedText.
 */
using UnityEngine;
using Melreza;

namespace Melreza{
	internal static class DEFINE{
		/// <summary>
		/// The most connect rewards a player can hold, and the count a new player starts with.
		/// </summary>
		public static int MAX_CONNECTION_GOLD = 200;
	}
	internal static class Tags{
		public static string ARROW = "Arrow";
		public static string ENEMY = "Enemy";
		public static string EAGLE = "Enemy_eagle";
		public static string MOLE = "Enemy_mole";
		public static string COSTUME_CIRCLE = "Costume_circle";
		public static string HERO = "Hero";
	}
	public class EnemyInfo{
		public int id;
		public float attackRange;	
		public float speed;
		public int coinDropProbability;
		public string attackAnimation;
		public string deadAnimation;
		public string winAnimation;
	}
	
	public class IapInfo{
		public enum CATEGORY{
			RUBI = 1
		};
		public string identifier;
		public string iapUniversialType;
		/// <summary>
		/// RUBI, with value 1, is the only category defined.
		/// </summary>
		public IapInfo.CATEGORY category;
		public int reward;
		public int bonus;
	}
	public class UpgradeInfo{
		public enum TYPE{
            /// <summary>
            /// The explicit values let numeric codes map straight to these members.
            /// </summary>
            ATTACK_SPEED  = 10001,
            DEX = 10002,
			RAGE = 10003
		}
		public string nameKey;
		public int code;
		public int gold;
		public int diamond;
		public int constraintScore;
		public int lv;
		public float affectValue;
		
		/// <summary>
		/// The name is looked up again from nameKey on every call; nothing is cached.
		/// </summary>
		public string Name(){
			return Util.LocalizedText(nameKey);
		}
	}
	
	public class CostumeInfo{
		public enum TYPE{
			EMBEDED = 0,
			GOLD = 1,
			RUBI = 2,
			BEST_SCORE = 3,
			TOTAL_SCORE = 4,
			ATTENDANCE = 5
			
		}
		public int index;
		public int id;
		public TYPE type;
		public int typeValue;
		public int life;
		public string name_key;
		/// <summary>
		/// This property is recomputed from name_key on every read.
		/// </summary>
		public string Name{
			get{return Util.LocalizedText(name_key);}
		}
		public string prefebsName;
	}
	public class LanguageInfo{
		public string title;
		public string code;
	}
}
