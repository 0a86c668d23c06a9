// Starts the game: one command a line from standard input, played in Game's scene (see README).
Game game = new Game();
for (string line; (line = System.Console.ReadLine()) != null;)
{
	if (!game.Do(line))
	{
		System.Console.WriteLine("Application.Quit was called: the game ends.");
		return;
	}
}
System.Console.WriteLine("End of input: the game ends.");
