// The start: builds the scene as Unity would, runs the stand-in's loop until the start screen shows,
// and prints what the game shows.
using System;
using UnityEngine;

public static class Program
{
  public static void Main()
  {
    var game = GameScene.build();
    var gui = GameObject.Find("gui").GetComponent<Gui>();
    while(!gui.start_obj.activeSelf)
    {
      Engine.step(Engine.fixedDeltaTime);
    }

    Console.WriteLine("screen: " + gui.start_obj.name + ", button: " + gui.start_obj.transform.GetChild(0).name);
    Console.WriteLine("saved level: " + game.levelNo);
    Console.WriteLine("score: " + game.passNo);
    Console.WriteLine("state: " + Game.state);
  }
}
