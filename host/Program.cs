using System;

/// <summary>
/// Starts the game at scene 0 and reads typed commands, one a line, until the input ends or "quit".
/// </summary>
static class Program
{
    static void Main()
    {
        Game.Start();
        Console.WriteLine("Parking game started. " + Commands.Help);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine("> " + line);
            Commands.Run(line);
        }
    }
}
