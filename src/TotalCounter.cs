/*
 * A singleton that keeps per-level tallies of named integer events and persists them with
 * BinaryFormatter to totalCounter.dat under the persistent data path. The constructor loads saved
 * tallies, and Store must be called to write them back. Setting Level grows the list so its
 * Hashtable exists. Event adds to the current level's count, then passes the new total to any
 * objective attached under that name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Advertisements;
using System.Collections.Generic;

using System.Runtime.Serialization;
using System;

using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public sealed class TotalCounter : ICounter
{
	private static readonly TotalCounter instance = new TotalCounter();

	private int level = 0;
	private List<Hashtable> values = new List<Hashtable>();

	private Dictionary<string, Objective> objectives = new Dictionary<string, Objective>(); 

	private TotalCounter ()
	{
		Load();
	}

	public int Level 
	{
		get 
		{
			return level;
		}
		set 
		{
			// Pads with empty tables so values[level] is valid; e.g. with one table stored,
			// setting Level to 3 adds three more.
			level = value;
			while(values.Count <= level) values.Add(new Hashtable());
		}
	}

	public void Reset ()
	{
		values[Level] = new Hashtable();
	}

	public void Store ()
	{
		BinaryFormatter bf = new BinaryFormatter();
		FileStream file = File.Open( Application.persistentDataPath + "/totalCounter.dat", FileMode.Create );

		TotalCounterSerializable tc = new TotalCounterSerializable();
		tc.values = this.values;

		bf.Serialize( file, tc );
		file.Close();
	}

	public void Load ()
	{
		if( File.Exists( Application.persistentDataPath + "/totalCounter.dat" ) )
		{
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open( Application.persistentDataPath + "/totalCounter.dat", FileMode.Open );

			try {
				TotalCounterSerializable tc = (TotalCounterSerializable) bf.Deserialize( file );
				this.values = tc.values;
			} catch (SerializationException e) {
				Debug.Log(e);
			}

			file.Close();
		}
	}

	public void Event (string name, int value)
	{
		// values[Level] must exist, which setting Level ensures.
		if(!values[Level].ContainsKey(name)) 
			values[Level].Add(name, 0);
		
		int val = (int)values[Level][name];
		values[Level][name] = val + value;

		if(objectives.ContainsKey(name))
			objectives[name].Check((int)values[Level][name]);
	}

	public void AttachObjective(string name, Objective objective)
	{
		// Only the first objective attached under a name is kept; later ones are ignored.
		if(!objectives.ContainsKey(name))
			objectives[name] = objective;
	}

	public void DetachObjective(string name, Objective objective)
	{
		if(objectives.ContainsKey(name))
			objectives.Remove(name);
	}

	public void Event (string name)
	{
		Event(name, 1);
	}

	public static TotalCounter Instance 
	{
		get 
		{
			return instance;
		}
	}

	public int Get (int level, string name)
	{	
		if (level < 0 || level >= values.Count)
			return 0;

		// The Hashtable indexer yields null for missing names, so unknown events read as zero.
		if (values[level][name] == null)
			return 0;
		
		return (int) values[level][name];
	}
}
