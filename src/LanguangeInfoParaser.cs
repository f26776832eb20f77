using UnityEngine;
using System.Collections.Generic;
using Melreza;

/// <summary>
/// Loads the "languageInfo" CSV once: one row per language the player can choose.
/// </summary>
public class LanguangeInfoParaser : Singleton<LanguangeInfoParaser>
{
    public List<LanguageInfo> languageInfos;

    protected override void Initialize()
    {
        base.Initialize();

        this.languageInfos = new List<LanguageInfo>();
        TextAsset data = Resources.Load("languageInfo") as TextAsset;

        string[,] grid = CSVReader.SplitCsvGrid(data.text);

        for (int i = 1; i < grid.GetUpperBound(1); i++)
        {
            LanguageInfo info = new LanguageInfo();
            info.title = grid[0, i];
            info.code = grid[1, i];

            languageInfos.Add(info);
        }
    }
}
