// Plays the game from commands on standard input, one a line, printing the state after each.
using System;

Play.Boot();
Console.WriteLine(Play.Status());
string line;
while ((line = Console.ReadLine()) != null)
{
    try
    {
        Play.Command(line);
        Console.WriteLine(Play.Status());
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException || e is OverflowException)
    {
        Console.WriteLine($"can't do \"{line}\": {e.Message}");
    }
}
