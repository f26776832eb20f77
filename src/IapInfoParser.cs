/*
 * Loads the iapInfo CSV into IapInfo records, one per data row in file order. Purchaser maps the
 * first five entries, by index, to coin_type1 through coin_type5, so row order matters.
 */
using System.Collections.Generic;
using UnityEngine;
using Melreza;

public class IapInfoParser : Singleton<IapInfoParser>
{
    public List<IapInfo> iapInfos;

    protected override void Initialize()
    {
        base.Initialize();

        this.iapInfos = new List<IapInfo>();
        TextAsset data = Resources.Load("iapInfo") as TextAsset;

        string[,] grid = CSVReader.SplitCsvGrid(data.text);

        for (int i = 1; i < grid.GetUpperBound(1); i++)
        {
            IapInfo info = new IapInfo();
            int columIndex = 0;

            info.iapUniversialType = grid[columIndex++, i];
            info.identifier = grid[columIndex++, i];
            // The category column holds the integer value of IapInfo.CATEGORY.
            info.category = (IapInfo.CATEGORY)int.Parse(grid[columIndex++, i]);
            info.reward = int.Parse(grid[columIndex++, i]);
            info.bonus = int.Parse(grid[columIndex++, i]);

            iapInfos.Add(info);
        }
    }
}
