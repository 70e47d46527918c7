// The start: builds the scene, then reads one gesture a line and prints the screen after each, until the
// input ends or the game quits.
using System;
using UnityEngine;

Application.quitting += () =>
{
    Console.WriteLine("Application quit");
    Environment.Exit(0);
};
Scene scene = Scene.Load();
Console.Write(scene.Describe());
for (string gesture = Console.ReadLine(); gesture != null; gesture = Console.ReadLine())
{
    Console.WriteLine("> " + gesture);
    try
    {
        scene.Perform(gesture);
    }
    catch (Exception error)
    {
        Console.WriteLine($"not understood: {gesture} ({error.Message})");
    }
    Console.Write(scene.Describe());
}
