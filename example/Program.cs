// The host's part, as the engine would do it: it lays out the menu and the level in code, as
// their scenes would, and runs frames on the keys typed to it, one command a line, printing what
// a player would see and hear after each line.
using System;
using System.Linq;
using UnityEngine;

Scenes.Start();
Console.WriteLine(Scenes.Status());
for (string line; Application.isPlaying && (line = Console.ReadLine()) != null;)
{
    var words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    int frames = words.Length > 1 && int.TryParse(words[1], out var n) ? n : 1;
    Console.WriteLine(Scenes.Type(words[0], frames)
        ? Scenes.Status()
        : "commands: space, return, escape, z, x, r, q, right N, left N, wait N");
}
