// Stand-in for EasySDK, a social share service: it prints the text that would be shared.
using System;

public static class EasySDK
{
    public static void CallShare(string text)
    {
        Console.WriteLine("Share: " + text);
    }
}
