using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class TotalCounterSerializable
{
	public List<Hashtable> values; // one table of counter name to total per level
}
