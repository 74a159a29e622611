// Stand-in for the GoogleAnalytics plugin: an event is printed instead of sent.
using System;

public static class GoogleAnalytics
{
	public static void recordEvent(string eventName) => Console.WriteLine("GoogleAnalytics: " + eventName);
}
