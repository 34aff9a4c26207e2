using System.Collections.Generic;
using Xunit;

public class DeckTests
{
    // Every card is drawn once, then the discards are reshuffled into a new round.
    [Fact]
    public void DrawsEveryCardOnceThenReshuffles()
    {
        var deck = new Deck<int>();
        for (int i = 0; i < 5; i++) deck.Add(i);
        var first = new HashSet<int>();
        for (int i = 0; i < 5; i++) first.Add(deck.Draw());
        Assert.Equal(5, first.Count);
        var second = new HashSet<int>();
        for (int i = 0; i < 5; i++) second.Add(deck.Draw());
        Assert.Equal(5, second.Count);

        // A shuffle may put any card first.
        UnityEngine.Random.InitState(1);
        var firsts = new HashSet<int>();
        for (int i = 0; i < 30; i++)
        {
            var shuffled = new Deck<int>();
            for (int c = 0; c < 3; c++) shuffled.Add(c);
            shuffled.Shuffle();
            firsts.Add(shuffled.Draw());
        }
        Assert.Equal(3, firsts.Count);
    }
}
