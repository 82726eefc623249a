using System;
using UnityEngine;

/// <summary>
/// Starts the game as the player would and reads typed lines (see README) until quit.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Host.Start();
        Host.Frames(1);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            if (!Host.Execute(line)) break;
        }
    }
}
