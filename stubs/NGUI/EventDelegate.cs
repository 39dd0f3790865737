// Stands in for the NGUI kit: a callback held in a widget's event list (onClick, onChange ...).
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback();

	private Callback mCallback;

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	public void Execute()
	{
		mCallback();
	}

	// The same callback is listed once; adding it again gives the entry already there.
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		foreach (EventDelegate del in list)
			if (del.mCallback == callback)
				return del;
		EventDelegate added = new EventDelegate(callback);
		list.Add(added);
		return added;
	}

	// Runs the list in order; entries added by a callback run in the same pass.
	public static void Execute(List<EventDelegate> list)
	{
		for (int i = 0; i < list.Count; ++i)
			list[i].Execute();
	}
}
