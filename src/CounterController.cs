using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Counts the events of the current game per level, beside TotalCounter that keeps the totals.
/// GAME values are the game's own counts (score, coins, car histories such as "cartype>ice");
/// PRESENCE values are the comings and goings of threats, named "thing:state" ("cloud:in",
/// "meteor:exe").
/// </summary>
public sealed class CounterController : ICounter
{
	public enum Type { GAME, PRESENCE };

	private static readonly CounterController instance = new CounterController();

	private int level = 0;
	private List<Hashtable> values = new List<Hashtable>();

	private Dictionary<string, Objective> objectives = new Dictionary<string, Objective>();

	private CounterController ()
	{
		Level = 0;
	}

	public static CounterController Instance 
	{
		get 
		{
			return instance;
		}
	}

	public int Level 
	{
		get 
		{
			return level;
		}
		set 
		{
			level = value;
			while(values.Count <= level) values.Add(new Hashtable());
		}
	}

	private static Type TypeOf (string name)
	{
		return name.Contains(":") ? Type.PRESENCE : Type.GAME;
	}

	public void Reset (Type type)
	{
		List<string> names = new List<string>();
		foreach(string name in values[Level].Keys)
			if(TypeOf(name) == type)
				names.Add(name);

		foreach(string name in names)
			values[Level].Remove(name);
	}

	public void Event (string name, int value)
	{
		if(!values[Level].ContainsKey(name)) 
			values[Level].Add(name, 0);

		int val = (int)values[Level][name];
		values[Level][name] = val + value;

		if(objectives.ContainsKey(name))
			objectives[name].Check((int)values[Level][name]);
	}

	public void Event (string name)
	{
		Event(name, 1);
	}

	public void EventHistory (string history)
	{
		Event(history);
	}

	public void AttachObjective(string name, Objective objective)
	{
		if(!objectives.ContainsKey(name))
			objectives[name] = objective;
	}

	public void DetachObjective(string name, Objective objective)
	{
		if(objectives.ContainsKey(name))
			objectives.Remove(name);
	}
}
