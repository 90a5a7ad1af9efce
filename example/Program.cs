using System;

/// <summary>Starts the game at the Splash Screen and reads the player's commands from standard input.</summary>
public static class Program
{
    public static void Main()
    {
        Host.Launch();
        string line;
        while ((line = Console.ReadLine()) != null) Host.Execute(line);
    }
}
