using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws cards from a shuffled pile and keeps drawn cards in a discard pile until the draw pile is
/// empty.
/// </summary>
public class Deck <T> {
	private List<T> draw;
	private List<T> discard;

	public Deck () {
		draw = new List<T>();
		discard = new List<T> ();
	}
	
	// Change the state of all the cards drawned aboad to a reusable state
	public void Reset () {
		// RemoveAll with an always-true predicate moves every discarded card back onto the draw
		// pile.
		discard.RemoveAll (e => {draw.Add (e); return true;});
		Shuffle ();
	}

	// Mix all the cards still reusables to get a new shuffle
	public void Shuffle () {

		List<T> tmp = new List<T> ();

		// Get all the cards on the shoe
		draw.RemoveAll (e => {tmp.Add(e); return true;});

		// Put the reusable cards back randomly in the deck
		tmp.RemoveAll (e => {draw.Insert(Random.Range(0, draw.Count + 1), e); return true;});
	}

	// Add a card to the deck
	public void Add (T e) {
		draw.Add (e);
	}
	
	// Remove the top card from the shoe
	// Add it on the list of unavailable cards
	// If no more card is available reset the deck
	public T Draw () {
		// When the draw pile is empty the discards are reshuffled back in. An empty deck with no
		// discards still throws at index 0.
		if (draw.Count <= 0) {
			Reset();
		}
		T e = draw [0];
		draw.RemoveAt (0);
		discard.Add (e);
		return e;
	}
}
