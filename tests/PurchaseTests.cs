/*
 * Runs the game as a separate process, opens the store popup and buys two coin packs. The store
 * answers unpaid, so both panels keep showing 0 coins.
 */
using Xunit;
using static Game;

/// <summary>The purchase popup through the start: the store stand-in answers unpaid.</summary>
public class PurchaseTests
{
    [Fact]
    public void J18_ThePopupsPacksReachTheStoreWhichAnswersUnpaid()
    {
        string output = Run("wait 1; click Store; click Coins20000; click Coins220000; show");

        Assert.Contains("store: coins20000 not paid, nothing is charged or granted", output);
        Assert.Contains("store: coins220000 not paid", output);
        Assert.StartsWith("panel HomePanel: 0 |", Last(output, "panel HomePanel"));
        Assert.StartsWith("panel ShopParchesPanel: 0 |", Last(output, "panel ShopParchesPanel"));
    }
}
