// Starts the game on the host; reads the player's commands from standard input until its end or until the game quits.
using System;
using UnityEngine;

Host.Boot();
for (string line; !Application.quitRequested && (line = Console.ReadLine()) != null;)
    if (Host.Run(line) is string answer) Console.WriteLine(answer);
