// The host: builds the game's scene, then runs one typed command a line until the input ends,
// "quit" is typed or the game calls Application.Quit.
using System;

Scene.Build();
string line;
while ((line = Console.ReadLine()) != null && Commands.Run(line)) { }
