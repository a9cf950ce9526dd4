// Stand-in for the ad SDK's placements: no ad network; prints each placement shown.
using System;

public class GBNHZshow
{
    public static readonly GBNHZshow Instance = new GBNHZshow();

    public void Show(string placement) => Console.WriteLine("ad: " + placement);
}
