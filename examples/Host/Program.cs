// The host example: plays the engine's part for the game's scripts (scenes built in code, the frame loop, typed input, the screen as text).
using System;
using UnityEngine;

Scenes.Register();
Driver.LoadScene("Loading");
Driver.Step(2);
Console.WriteLine("Scene " + Driver.CurrentScene + ". Type help for the commands.");
string line;
while (!Driver.QuitRequested && (line = Console.ReadLine()) != null)
{
	Console.WriteLine("> " + line);
	if (line.Trim() == "quit") break;
	Console.WriteLine(Commands.Execute(line));
}
