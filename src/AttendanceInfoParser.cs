/*
 * Loads the attendanceInfo CSV text asset when the singleton initializes and turns each data row
 * into an AttendanceInfo, kept in file order.
 */
using System.Collections.Generic;
using UnityEngine;
using Melreza;


public class AttendanceInfoParser : Singleton<AttendanceInfoParser>
{
    public List<AttendanceInfo> infos;

    protected override void Initialize()
    {
        base.Initialize();

        this.infos = new List<AttendanceInfo>();
        TextAsset data = Resources.Load("attendanceInfo") as TextAsset;

        string[,] grid = CSVReader.SplitCsvGrid(data.text);

        // Row 0 is the header. Rows run from 1 to just before grid.GetUpperBound(1), the last row
        // index, with columns read as day, type, value and image name.
        for (int i = 1; i < grid.GetUpperBound(1); i++)
        {
            AttendanceInfo info = new AttendanceInfo();
            int columIndex = 0;

            info.attendaceDay = int.Parse(grid[columIndex++, i]);
            info.type = int.Parse(grid[columIndex++, i]);
            info.typeValue = int.Parse(grid[columIndex++, i]);
            info.typeImageName = grid[columIndex++, i];

            infos.Add(info);
        }
    }
}
