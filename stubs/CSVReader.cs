// Replacement for the CSVReader helper: splits CSV text into grid[column, row]. The grid has one
// empty row past the last line, so callers that read rows 1 to GetUpperBound(1) - 1 reach every
// data row. Quoted cells may hold commas and doubled quotes.
using System.Collections.Generic;
using System.Text;

public class CSVReader
{
	public static string[,] SplitCsvGrid(string csvText)
	{
		List<List<string>> rows = new List<List<string>>();
		foreach (string line in csvText.Replace("\r", "").Split('\n'))
			if (line.Trim().Length > 0) rows.Add(SplitCsvLine(line));
		int width = 0;
		foreach (List<string> r in rows) if (r.Count > width) width = r.Count;
		string[,] grid = new string[width, rows.Count + 1];
		for (int y = 0; y < rows.Count; y++)
			for (int x = 0; x < rows[y].Count; x++) grid[x, y] = rows[y][x];
		return grid;
	}

	public static List<string> SplitCsvLine(string line)
	{
		List<string> cells = new List<string>();
		StringBuilder cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i < line.Length; i++)
		{
			char c = line[i];
			if (quoted)
			{
				if (c == '"' && i + 1 < line.Length && line[i + 1] == '"') { cell.Append('"'); i++; }
				else if (c == '"') quoted = false;
				else cell.Append(c);
			}
			else if (c == '"') quoted = true;
			else if (c == ',') { cells.Add(cell.ToString()); cell.Clear(); }
			else cell.Append(c);
		}
		cells.Add(cell.ToString());
		return cells;
	}
}
