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

  protected static GameManager GM => GameObject.Find("GameManager").GetComponent<GameManager>();
  protected static Text Label(string name) => GameObject.Find(name).GetComponent<Text>();
  protected static string Text(string name) => Label(name).text;
  protected static bool Shown(string name) => GameObject.Find(name) != null;

  /// <summary>Connects, then plays as the given name; the first reload is over.</summary>
  protected static Player_Controller Spawn(string name = "Ann") {
    Do("wait 4", "type NameInput " + name, "send Playbutton OnClicked", "wait 3");
    return GM.PC;
  }

  /// <summary>The master keeps no bots of its own; the test places them.</summary>
  protected static void NoBots() => GM.aiai = 0;

  /// <summary>A bot that the master spawns as setMaster does, standing still.</summary>
  protected static Ai Bot(string name, int weapon, Vector3 at) {
    var bot = PhotonNetwork.InstantiateSceneObject("Player_AI", at, Quaternion.identity, 0, new object[] { name, weapon }).GetComponent<Ai>();
    Host.Frame();
    bot.GetComponent<NavMeshAgent>().speed = 0;
    return bot;
  }

  /// <summary>The bot turns to the target and fires, as its ShootRPCAI does.</summary>
  protected static void BotFires(Ai bot, Transform target) {
    bot.transform.LookAt(new Vector3(target.position.x, bot.transform.position.y, target.position.z));
    bot.pv.RPC("ShootRPCAI", PhotonTargets.All, new object[] { bot.Weapon, -1 });
  }
}
