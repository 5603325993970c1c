// The engine's part: builds the scenes, runs the frames, presses the keys typed (one line a turn) and shows the screen as text.
using System;
using UnityEngine;

Engine.NewGame(Scenes.buildOrder);
Play.Turn();
Console.WriteLine(Play.Screen());
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    // A blank line splits to no words, so the turn presses nothing and still runs its frames.
    Play.Turn(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    Console.WriteLine(Play.Screen());
}
