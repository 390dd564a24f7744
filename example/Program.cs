using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads lines of "SECONDS KEY...", holding those keys for that long, then plays on with no keys until the end
/// panel's State is set or 600 seconds have passed.
/// </summary>
public static class Program
{
    public static void Main()
    {
        NivelManager manager = Level.Build();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0)
            {
                KeyCode[] keys = Array.ConvertAll(words[1..], Enum.Parse<KeyCode>);
                Level.Play(manager, float.Parse(words[0], CultureInfo.InvariantCulture), keys);
            }
        }
        while (manager.defeat_Animator.GetInteger("State") == 0 && Time.time < 600)
        {
            Level.Play(manager, Level.Step);
        }
        Console.WriteLine("State: " + manager.defeat_Animator.GetInteger("State"));
    }
}
