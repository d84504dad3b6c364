// The start: builds the scene and plays SECONDS of game time at 60 frames a second, holding the
// named Rewired buttons. Usage: dotnet run --project example -- SECONDS [BUTTON...]
using System;
using System.Linq;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

int seconds = args.Length > 0 ? int.Parse(args[0]) : 200;
Scene.Build();
foreach (var button in args.Skip(1))
{
    ReInput.players.GetPlayer(0).SetButton(button, true);
}

for (int frame = 1; frame <= seconds * 60; frame++)
{
    Engine.Step(1f / 60);
    if (frame % 60 == 0)
    {
        Console.WriteLine($"time {Scene.TimerText.text}  score {Scene.ScoreText.text}");
    }
    if (SceneManager.loadedSceneIndex == 0)
    {
        Console.WriteLine($"The win screen loaded scene 0 after {frame / 60f:F1} s; the game ends here.");
        return;
    }
}
