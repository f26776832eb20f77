// Replacement for the MiniJSON helper: Deserialize gives long for integers, double for other
// numbers, List<object> for arrays and Dictionary<string, object> for objects; Serialize writes
// them back as JSON.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try { using (JsonDocument doc = JsonDocument.Parse(json)) return Convert(doc.RootElement); }
			catch (JsonException) { return null; }
		}
		static object Convert(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Convert(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Convert).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			Write(sb, obj);
			return sb.ToString();
		}
		static void Write(StringBuilder sb, object v)
		{
			switch (v)
			{
				case null: sb.Append("null"); break;
				case string s: sb.Append(JsonSerializer.Serialize(s)); break;
				case bool b: sb.Append(b ? "true" : "false"); break;
				case IDictionary d:
					sb.Append('{');
					bool first = true;
					foreach (DictionaryEntry entry in d)
					{
						if (!first) sb.Append(',');
						first = false;
						Write(sb, entry.Key.ToString());
						sb.Append(':');
						Write(sb, entry.Value);
					}
					sb.Append('}');
					break;
				case IEnumerable list:
					sb.Append('[');
					bool firstItem = true;
					foreach (object item in list)
					{
						if (!firstItem) sb.Append(',');
						firstItem = false;
						Write(sb, item);
					}
					sb.Append(']');
					break;
				case float f: sb.Append(f.ToString("R", CultureInfo.InvariantCulture)); break;
				case double dd: sb.Append(dd.ToString("R", CultureInfo.InvariantCulture)); break;
				// Any other value, chars and enums included, is written bare through its invariant
				// ToString, while MiniJSON itself writes chars and types it does not know as
				// quoted strings.
				default: sb.Append(System.Convert.ToString(v, CultureInfo.InvariantCulture)); break;
			}
		}
	}
}
