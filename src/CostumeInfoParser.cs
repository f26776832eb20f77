/*
 * Reads the costumeInfo text asset through CSVReader into infoList when the singleton initializes,
 * taking six columns per row in a fixed order, and looks costumes up by id. Scenes.Register walks
 * infoList to register one prefab path per costume.
 */
using UnityEngine;
using System.Collections.Generic;
using Melreza;

/// <summary>
/// Loads the "costumeInfo" CSV once, in file order; each costume's index is its position.
/// </summary>
public class CostumeInfoParser : Singleton<CostumeInfoParser>
{
    public List<CostumeInfo> infoList;

    protected override void Initialize()
    {
        base.Initialize();

        this.infoList = new List<CostumeInfo>();
        TextAsset data = Resources.Load("costumeInfo") as TextAsset;

        string[,] grid = CSVReader.SplitCsvGrid(data.text);

        // The grid is indexed [column, row]. Row 0 is skipped as the header, and the loop stops
        // before the row index that GetUpperBound(1) returns.
        for (int i = 1; i < grid.GetUpperBound(1); i++)
        {
            CostumeInfo info = new CostumeInfo();
            int columIndex = 0;

            info.index = infoList.Count;
            info.id = int.Parse(grid[columIndex++, i]);
            info.type = (CostumeInfo.TYPE)int.Parse(grid[columIndex++, i]);
            info.typeValue = int.Parse(grid[columIndex++, i]);
            info.life = int.Parse(grid[columIndex++, i]);
            info.name_key = grid[columIndex++, i];
            info.prefebsName = grid[columIndex++, i];

            infoList.Add(info);
        }
    }

    public CostumeInfo GetCostumeInfoByID(int id)
    {
        return infoList.Find(info => info.id == id);
    }
}
