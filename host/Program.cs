// The start: builds the scene, then reads commands; one frame runs after each.
using System;
using UnityEngine;

var scene = new Scene();
bool quit = false;
Application.quitting += () => quit = true;
Console.WriteLine("Commands: click NAME, touch NAME [OTHER], leave NAME [OTHER], send NAME METHOD, drag DX, wait SECONDS, show, quit");
while (!quit)
{
    Console.Write("> ");
    var line = Console.ReadLine();
    if (line == null || line.Trim() == "quit") break;
    try
    {
        scene.Run(line);
    }
    catch (Exception e) when (e is ArgumentException || e is FormatException)
    {
        Console.WriteLine(e.Message);
    }
}
