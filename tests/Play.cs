using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game anew on the example's scene, with its own PlayerPrefs file.</summary>
public abstract class Play {
  protected readonly string prefs = Path.Combine(Path.GetTempPath(), "arena-prefs-" + System.Guid.NewGuid());

  protected Play() => Scene.Build(prefs);

  protected static void Do(params string[] lines) {
    foreach (var line in lines) Scene.Do(line);
  }

  protected static GameManager GM => GameManager.GM;
  protected static string Text(string name) => GameObject.Find(name).GetComponent<Text>().text;
  protected static bool Shown(string name) => GameObject.Find(name) != null;

  /// <summary>Connects, then plays as the given name; the first reload is over.</summary>
  protected static Player_Controller Spawn(string name = "Ann") {
    Do("wait 4", "type NameInput " + name, "send Playbutton OnClicked", "wait 3");
    return GM.PC;
  }
}
