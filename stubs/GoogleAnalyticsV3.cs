// Stand-in for the Google Analytics plugin, whose server can't be had: prints each hit with its values.
using System;

public class GoogleAnalyticsV3
{
	public void LogScreen(string title)
	{
		Console.WriteLine("analytics: screen " + title);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Console.WriteLine("analytics: event " + builder.category + " " + builder.action);
	}
}

public class EventHitBuilder
{
	public string category;
	public string action;

	public EventHitBuilder SetEventCategory(string category)
	{
		this.category = category;
		return this;
	}

	public EventHitBuilder SetEventAction(string action)
	{
		this.action = action;
		return this;
	}
}
