/*
 * Static helpers with no state of their own, each usable on its own: they wrap Unity scene and
 * Resources calls and the localization manager, and format numbers and times.
 */
using System;
using System.Globalization;
using UnityEngine;
using SmartLocalization;

namespace Melreza
{
	public static class Util
	{
		public static AudioController GetAudioController()
		{
			return UnityEngine.Object.FindObjectOfType<AudioController>();
		}

		/// <summary>
		/// The current language's text for the key.
		/// </summary>
		public static string LocalizedText(string key)
		{
			return LanguageManager.Instance.GetTextValue(key);
		}

		/// <summary>
		/// 12345 gives "12,345".
		/// </summary>
		public static string ToFormattedThousands(int value)
		{
			// The invariant culture keeps a comma as the separator on any device locale; 1234567
			// gives "1,234,567" and -5 gives "-5".
			return value.ToString("#,##0", CultureInfo.InvariantCulture);
		}

		public static GameObject CreateInResource(string name)
		{
			return UnityEngine.Object.Instantiate(Resources.Load(name)) as GameObject;
		}

		/// <summary>
		/// The first descendant with that name, or null.
		/// </summary>
		public static GameObject getChildGameObject(GameObject fromGameObject, string withName)
		{
			// Depth-first search that never matches fromGameObject itself: each child's whole
			// subtree is searched before the next sibling, so a match deep under an earlier child
			// wins over a later direct child.
			foreach (Transform child in fromGameObject.transform)
			{
				if (child.gameObject.name == withName)
					return child.gameObject;
				GameObject found = getChildGameObject(child.gameObject, withName);
				if (found != null)
					return found;
			}
			return null;
		}

		public static DateTime UnixTimeStampToLocalDateTime(double unixTimeStamp)
		{
			return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(unixTimeStamp).ToLocalTime();
		}

		public static void DestroyChildren(this Transform transform)
		{
			foreach (Transform child in transform)
			{
				UnityEngine.Object.Destroy(child.gameObject);
			}
		}
	}
}
