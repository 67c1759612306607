// Stand-in for the app store's billing service: nothing is charged or granted. It answers unpaid;
// only a test's own call sets answersPaid, no setting, start option or data file does.
using System;
using System.Collections.Generic;

public static class BillingService
{
    public static bool answersPaid;
    static readonly List<string> bought = new List<string>();

    /// <summary>True when the purchase was paid.</summary>
    public static bool Buy(string productId)
    {
        Console.WriteLine("store: " + productId + (answersPaid ? " paid" : " not paid, nothing is charged or granted"));
        if (answersPaid)
            bought.Add(productId);
        return answersPaid;
    }

    /// <summary>The products bought before.</summary>
    public static List<string> Restore()
    {
        Console.WriteLine("store: restore " + (bought.Count == 0 ? "finds nothing" : string.Join(", ", bought)));
        return new List<string>(bought);
    }
}
