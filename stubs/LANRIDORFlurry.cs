// Stand-in for the analytics service: prints each event instead of sending it.
using System;

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

    public void pSetEventStr(string eventName) => Console.WriteLine("analytics: " + eventName);

    public void pSetEventKeyVal(string key, string value) => Console.WriteLine("analytics: " + key.Trim() + " = " + value);
}
