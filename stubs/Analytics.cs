// Stand-ins for plug-ins that only report outward: Google Analytics (GoogleAnalyticsV3,
// EventHitBuilder), the share plug-in (SPShareUtility) and the camera image effects (Blur,
// Grayscale). They write what they would send or share to standard output; nothing is rendered.
using System;
using UnityEngine;

public class EventHitBuilder
{
	public string category, action;
	public long value;
	public EventHitBuilder SetEventCategory(string c) { category = c; return this; }
	public EventHitBuilder SetEventAction(string a) { action = a; return this; }
	public EventHitBuilder SetEventValue(long v) { value = v; return this; }
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public string bundleVersion = "1.0";
	public void StartSession() { Console.WriteLine("Analytics: session start"); }
	public void LogEvent(EventHitBuilder builder)
	{
		Console.WriteLine("Analytics: " + builder.category + " / " + builder.action + " / " + builder.value);
	}
}

public static class SPShareUtility
{
	public static void ShareMedia(string title, string text) { Console.WriteLine("Share: " + title + ": " + text.Replace("\n", " ")); }
	public static void FacebookShare(string text) { Console.WriteLine("Share to Facebook: " + text); }
	public static void TwitterShare(string text) { Console.WriteLine("Share to Twitter: " + text); }
}

namespace UnityStandardAssets.ImageEffects
{
	public class Blur : MonoBehaviour { }
	public class Grayscale : MonoBehaviour { }
}

namespace Prime31 { }
