/*
 * Serializable records for cars and levels, holding ownership, activation, rental, price and
 * display text, plus best score, boss and launch delay for levels.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

[System.Serializable]
public class car {

	/// <summary>
	/// Rarity values double at each step, from 1 for very rare to 8 for common; ratio defaults to
	/// 8, the common value.
	/// </summary>
	public static readonly int VERY_RARE =1;
	public static readonly int RARE =2;
	public static readonly int UNCOMMON =4;
	public static readonly int COMMON =8;

	public string name;
	public bool boss;
	public bool owned;
	public bool activated;
	public int price;
	public bool renting;
	public string icon;
	public string info;
	public int ratio;
	public int extraCross;
	public int extraCup;

	public string displayName="???";
	/// <summary>
	/// The rent end defaults to 500 hours before the record is created, so its end time is already
	/// in the past.
	/// </summary>
	public DateTime rentEndDate = DateTime.Now.Subtract(new TimeSpan(500,0,0) );
	
	public car(string _name, bool _boss, bool _owned, bool _activated, int _price, string _icon, string _displayName="no name", string _info="nothing special", int _ratio=8,int _extraCross=0,int _extraCup=0){
		name = _name;
		boss = _boss;
		owned = _owned;
		activated = _activated;
		price = _price;
		icon = _icon;
		displayName = _displayName;
		info = _info;
		ratio = _ratio;
		extraCross = _extraCross;
		extraCup = _extraCup;
	}
	
	
	

}

[System.Serializable]
public class level {
	
	public string name;
	public bool owned;
	public bool activated;
	public bool renting;
	public int price;
	public string icon;
	public string info;
	public string boss;
	public float launchDelay;
	public int bestScore;

	public string displayName="???";
	public DateTime rentEndDate = DateTime.Now.Subtract(new TimeSpan(500,0,0) );
	
	/// <summary>
	/// The constructor leaves renting false and rentEndDate at its past default; bestScore is the
	/// fourth argument, coming before price.
	/// </summary>
	public level(string _name, bool _owned, bool _activated, int _bestScore,int _price, string _icon, string _displayName="no name", string _info="nothing special", string _boss="UteRed", float _launchDelay=2.0f){
		name = _name;
		owned = _owned;
		bestScore = _bestScore;
		price = _price;
		activated = _activated;
		icon = _icon;
		displayName = _displayName;
		info = _info;
		boss = _boss;
		launchDelay = _launchDelay;
	}
	
	
}
