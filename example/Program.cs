using System;
using UnityEngine;

/// <summary>
/// The start: plays the Unity player's part. It loads scene 0, then reads commands from stdin
/// until it ends, echoing each one before what it makes happen.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        EngineHost.Launch(0);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Commands.Execute(line);
        }
    }
}
