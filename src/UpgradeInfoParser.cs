/*
 * Loads the upgradeInfo CSV into three level tables, one per upgrade type, and returns the row for
 * the player's current or next level. The level comes from GameProperty and is used as a list
 * index, so each type's rows must appear in level order starting at level 0.
 */
using UnityEngine;
using System.Collections.Generic;
using Melreza;

public class UpgradeInfoParser : Singleton<UpgradeInfoParser>
{
    public List<UpgradeInfo> attackSpeedInfos;
    public List<UpgradeInfo> dexInfos;
    public List<UpgradeInfo> rageInfos;

    protected override void Initialize()
    {
        base.Initialize();

        this.attackSpeedInfos = new List<UpgradeInfo>();
        this.dexInfos = new List<UpgradeInfo>();
        this.rageInfos = new List<UpgradeInfo>();
        TextAsset data = Resources.Load("upgradeInfo") as TextAsset;

        string[,] grid = CSVReader.SplitCsvGrid(data.text);

        // Row 0 is the header. Data rows are read from 1 to just before the last row index, with
        // columns in the order parsed below.
        for (int i = 1; i < grid.GetUpperBound(1); i++)
        {
            int columIndex = 0;
            UpgradeInfo info = new UpgradeInfo();


            info.nameKey = grid[columIndex++, i];
            info.code = int.Parse(grid[columIndex++, i]);
            info.gold = int.Parse(grid[columIndex++, i]);
            info.diamond = int.Parse(grid[columIndex++, i]);
            info.constraintScore = int.Parse(grid[columIndex++, i]);
            // The lv column is stored but not used for lookup; a row's position in its type's list
            // decides its level.
            info.lv = int.Parse(grid[columIndex++, i]);
            info.affectValue = float.Parse(grid[columIndex++, i]);

            // The UpgradeInfo.TYPE codes select the list. Rows with any other code are parsed
            // and then dropped.
            if (info.code == (int)UpgradeInfo.TYPE.ATTACK_SPEED)
            {
                attackSpeedInfos.Add(info);
            }
            else if (info.code == (int)UpgradeInfo.TYPE.DEX)
            {
                dexInfos.Add(info);
            }
            else if (info.code == (int)UpgradeInfo.TYPE.RAGE)
            {
                rageInfos.Add(info);
            }
        }
    }

    public int GetUpgradeLevel(UpgradeInfo.TYPE type)
    {
        if (type == UpgradeInfo.TYPE.ATTACK_SPEED)
        {
            return GameProperty.Instance.GetUpgradeAttackSpeed();
        }
        else if (type == UpgradeInfo.TYPE.DEX)
        {
            return GameProperty.Instance.GetUpgradeDex();
        }
        else if (type == UpgradeInfo.TYPE.RAGE)
        {
            return GameProperty.Instance.GetUpgradeRage();
        }

        // Types other than the three tables count as level 0.
        return 0;
    }

    private UpgradeInfo GetUpgradeInfoByLevel(UpgradeInfo.TYPE type, int lv)
    {
        if (type == UpgradeInfo.TYPE.ATTACK_SPEED)
        {
            // A level at or past the table's count falls through to the log and returns null.
            if(lv < attackSpeedInfos.Count)
            {
                return attackSpeedInfos[lv];
            }
        }
        else if (type == UpgradeInfo.TYPE.DEX)
        {
            if (lv < dexInfos.Count)
            {
                return dexInfos[lv];
            }
        }
        else if (type == UpgradeInfo.TYPE.RAGE)
        {
            if (lv < rageInfos.Count)
            {
                return rageInfos[lv];
            }
        }
        Debug.Log("upgrade type null + type ---> "+type+ "level -->" + lv);
        return null;
    }

    public UpgradeInfo GetCurrentUpgradeInfoBytype(UpgradeInfo.TYPE type)
    {
        int level = GetUpgradeLevel(type);
        return GetUpgradeInfoByLevel(type, level);
    }

    public UpgradeInfo GetNextUpgradeInfoBytype(UpgradeInfo.TYPE type)
    {
        int level = GetUpgradeLevel(type);
        // At the top level there is no next row: with 5 rows and a stored level of 4, index 5 is
        // past the end and the result is null.
        return GetUpgradeInfoByLevel(type, level + 1);
    }
}
