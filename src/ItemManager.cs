/*
 * Keeps the set of unlocked costume codes as a JSON list saved through GameProperty. AddItem
 * ignores codes already present, appends the new one, reports the new count for achievements and
 * saves the list. DiscoverNewCostume reports whether any locked score-based costume has reached
 * its threshold.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MiniJSON;

using Melreza;

public class ItemManager : Singleton<ItemManager> {
		
	List<object> openItems;

	protected override void Initialize ()
	{
		base.Initialize ();
		openItems = Json.Deserialize(GameProperty.Instance.GetOpenCostumeList()) as List<object>;

	}	

	public bool ContainOpenItem(long code)
	{
		// Integers parsed by MiniJSON are boxed longs, so lookups must pass a long for Contains to
		// match.
		return openItems.Contains(code);
	}
	
	public void AddItem(long code)
	{
		if( ContainOpenItem(code))
			return;
		
		openItems.Add(code);
		
		Singleton<GooglePlayServiceController>.Instance.CheckAchivementForCostumeCount(openItems.Count);
		

		
		string json = Json.Serialize(openItems);
		if(json.Length != 0)
			GameProperty.Instance.SetOpenCostumeList(json);
	}
	
	public bool DiscoverNewCostume()
	{
		foreach(CostumeInfo info in Singleton<CostumeInfoParser>.Instance.infoList)
		{
            if (info.type == CostumeInfo.TYPE.GOLD ||(info.type == CostumeInfo.TYPE.GOLD && info.typeValue == 1))
            {
                continue;
            }
            
			if( ! ContainOpenItem(info.id))
			{
				if(info.type == CostumeInfo.TYPE.BEST_SCORE)
				{
					// For example, a costume with typeValue 500 counts as soon as the best score
					// is 500 or more.
					if(info.typeValue <=Singleton<GameProperty>.Instance.GetBestScore())
					{
						return true;
					}
				}else if(info.type == CostumeInfo.TYPE.TOTAL_SCORE){
					if(info.typeValue <=Singleton<GameProperty>.Instance.GetTotalScore())
					{
						return true;
					}
				}
			}
		}
		return false;
	}
}
