// Stands in for the phone analytics plug-in. Nothing is sent: each call prints what was asked.
using System;

public class GoogleAnalytics {
	static GoogleAnalytics instance;

	public static GoogleAnalytics Instance {
		get {
			if (instance == null) instance = new GoogleAnalytics();
			return instance;
		}
	}

	public void LogEvent(string category, string action) {
		Console.WriteLine("Analytics: LogEvent(" + category + ", " + action + ")");
	}

	public void LogScreen(string name) {
		Console.WriteLine("Analytics: LogScreen(" + name + ")");
	}
}
