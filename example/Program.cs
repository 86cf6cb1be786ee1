// The start: builds the scene and runs the game from the commands typed on standard input.
using System;
using UnityEngine;

Scene.Build("PlayerPrefs.txt");
string line;
while (!Host.quit && (line = Console.ReadLine()) != null) {
  try {
    Scene.Do(line);
  }
  catch (Exception e) {
    Console.WriteLine("error: " + (e.InnerException ?? e).Message);
  }
}
