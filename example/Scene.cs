// The scene that Unity would load, laid out in code, with its prefabs in Resources (art is blank
// placeholders), and the example's commands. The tests build this same scene.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build must run before Do: it fills the panels array that the show command reads, and Host.Reset
/// in Build clears whatever the last build made.
/// </summary>
public static class Scene {
  /// <summary>
  /// The order set in Build matters: Show reads index 4 as WeaponMenu and lists the active panels
  /// in this order.
  /// </summary>
  static GameObject[] panels;

  /// <summary>
  /// The parent is set before localPosition because the parent setter keeps the world position;
  /// setting localPosition afterwards makes x, y, z an offset from the parent. For example, the
  /// Body made by Skin sits 1 above its owner wherever the owner stands.
  /// </summary>
  static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", float x = 0, float y = 0, float z = 0) {
    var g = new GameObject(name) { tag = tag };
    if (parent != null) g.transform.parent = parent.transform;
    g.transform.localPosition = new Vector3(x, y, z);
    return g;
  }

  static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
  static Text Label(string name, GameObject parent) => Add<Text>(Make(name, parent));
  /// <summary>
  /// A 1 by 1 sprite with its pivot at the centre, used for every weapon icon.
  /// </summary>
  static Sprite Blank() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));

  /// <summary>
  /// Colliders are triggers unless trigger is false; only the thrown grenade asks for a solid one.
  /// </summary>
  static SphereCollider Sphere(GameObject g, float radius, bool trigger = true) {
    var c = Add<SphereCollider>(g);
    c.radius = radius;
    c.isTrigger = trigger;
    return c;
  }

  // The body and the 21 items that SkinManager dresses.
  static SkinManager Skin(GameObject g, Shader shader, string bodyTag = "Untagged") {
    // Each item gets its own object 2 above the owner, and the body 1 above it carries bodyTag;
    // the menu model passes Skin so that its body can be found by that tag.
    var s = Add<SkinManager>(g);
    s.shader = shader;
    s.Base = Add<SkinnedMeshRenderer>(Make("Body", g, bodyTag, 0, 1, 0));
    for (int i = 0; i < s.item.Length; i++) s.item[i] = Make("Item" + i, g, "Untagged", 0, 2, 0);
    return s;
  }

  /// <summary>
  /// The weapons W1 to Wn start inactive and are the hand's only children, so GetChild(i) is weapon
  /// i+1. Shoot_eff is put on g itself, not in the hand.
  /// </summary>
  static GameObject Hand(GameObject g, int weapons) {
    var hand = Make("hand", g, "Untagged", 0.4f, 1.2f, 0.3f);
    for (int i = 1; i <= weapons; i++) Make("W" + i, hand).SetActive(false);
    Add<ParticleSystem>(Make("Shoot_eff", g));
    return hand;
  }

  static TextMesh NameLabel(GameObject g) {
    var label = Make("Name", g, "Untagged", 0, 3, 0);
    Add<nameviewcamera>(label);
    return Add<TextMesh>(label);
  }

  /// <summary>
  /// Each pickup is tagged Items and stands at the origin with a trigger sphere. An ammo pickup
  /// named 9ammo gets ammotype 9 and any other name gets 10.
  /// </summary>
  static void Pickup<T>(string name, float radius = 1) where T : Component {
    var g = Make(name, null, "Items");
    Add<PhotonView>(g);
    Sphere(g, radius);
    var p = Add<T>(g);
    if (p is ammo a) a.ammotype = name == "9ammo" ? 9 : 10;
    Resources.Register(name, g);
  }

  /// <summary>Starts the game anew: the scene as Unity would load it, on Android, version 1.0.</summary>
  public static void Build(string prefsPath) {
    // loading stays true until the end of Build, so no Awake runs while the objects are still
    // being wired. Every field below, such as GM.Medi or VM.MainMenu, is set before the scripts
    // first see them on the first frame.
    Host.Reset(prefsPath);
    Host.loading = true;
    Application.platform = RuntimePlatform.Android;
    Application.version = "1.0";
    var shader = new Shader();
    // Registers 110 blank textures named Skin/1 to Skin/110, each under its own name.
    for (int i = 1; i <= 110; i++) Resources.Register("Skin/" + i, new Texture2D(1, 1) { name = "Skin/" + i });

    var manager = Make("GameManager");
    var GM = Add<GameManager>(manager);
    var SM = Add<ServerManager>(manager);
    var VM = Add<ViewManager>(manager);
    var sounds = Add<SoundManager>(manager);
    // Each AudioClip field of SoundManager gets a clip named after the field, so a new clip field
    // needs no change here.
    foreach (var f in typeof(SoundManager).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(sounds, new AudioClip(f.Name, 0.5f));
    foreach (var n in new[] { "PlayerManager", "AIManager", "Bullet_Gabage", "Bullets", "Scorelist", "Scorelist_G" }) Make(n);
    GM.Medi = Make("Medi").transform;
    GM.Gold = Make("GoldManager").transform;
    GM.Grenade = Make("GManager").transform;
    GM.Ammo = Make("AmmoManager").transform;
    GM.Item = Make("ItemManager").transform;
    // Find works here because AIManager was made just above and is active.
    GM.AI = GameObject.Find("AIManager").transform;
    Add<JoystickConnecter>(Make("JoyStick_Connecter"));
    // The ground's top face is at y 0. The box is centred at x -25 and z 87.5, so with size 510 by
    // 265 it spans x from -280 to 230 and z from -45 to 220.
    Add<BoxCollider>(Make("Ground", null, "Untagged", -25, -0.5f, 87.5f)).size = new Vector3(510, 1, 265);

    // The camera stands 22.5 up and 15.75 behind the origin, pitched down 55 degrees.
    var camera = Make("Main Camera", null, "MainCamera", 0, 22.5f, -15.75f);
    camera.transform.rotation = Quaternion.Euler(new Vector3(55, 0, 0));
    Add<Camera>(camera);
    Add<Follow_Camera>(camera);
    Add<AudioListener>(camera);
    // The menu's model stands in front of the camera: its body (tag Skin) at the screen's centre and
    // its item spot (tag Item) to the right, at 827, 360.
    var modelObject = Make("Model", camera, "Untagged", 0, 0, 10);
    var modelSkin = Skin(modelObject, shader, "Skin");
    // The collider on the model's body and the one on ItemSpot are what a click at the screen
    // positions named above can hit.
    Add<BoxCollider>(modelSkin.Base.gameObject).size = new Vector3(2, 3, 1);
    Add<BoxCollider>(Make("ItemSpot", modelObject, "Item", 3, 0, 0)).size = new Vector3(1.5f, 1.5f, 1.5f);
    Add<model>(modelObject).SM = modelSkin;

    var canvas = Make("Canvas");
    var main = Make("MainMenu", canvas);
    var lobby = Make("LobbyMenu", canvas);
    var server = Make("ServerPanel", canvas);
    var play = Make("PlayMenu", canvas);
    var weapons = Make("WeaponMenu", canvas);
    GM.GoldText = Label("GoldText", main);
    var playButton = Add<Playbutton>(Make("Playbutton", main));
    playButton.input = Add<InputField>(Make("NameInput", main));
    Add<NickAds_Button>(Make("NickAds_Button", main)).Pb = playButton;
    // ExitConfirm is handed to Exitgame as r.
    var confirm = Make("ExitConfirm", main);
    Add<Text>(confirm).text = "Tap again to quit";
    Add<Exitgame>(Make("Exitgame", main)).r = confirm;
    Add<serverbutton>(Make("serverbutton", lobby)).sp = server;
    SM.ServerText = Label("ServerText", lobby);
    GM.Exp_Level = Label("Exp_Level", play);
    GM.Score_Text = Label("Score_Text", play);
    GM.AmmoText = Label("AmmoText", play);
    GM.HPText = Label("HPText", play);
    GM.Exp_Gauge = Add<Slider>(Make("Exp_Gauge", play));
    GM.HP_Gauge = Add<Slider>(Make("HP_Gauge", play));
    var weaponButton = Make("WeaponSelectButton", play);
    Add<WeaponSelectButton>(weaponButton);
    var grenade = Make("Grenade", play);
    Label("GrenadeCount", grenade);
    GM.AlretText = Label("AlretText", canvas);
    Add<AlertText>(GM.AlretText.gameObject);
    GM.RankList = Label("RankList", canvas);
    GM.WS = Add<WeaponSelect>(weapons);
    GM.WS.WC = Add<Image>(weaponButton);
    // Ten buttons named 0 to 9 are made in order under WeaponMenu, so child N-1 is weapon N. Send
    // and Show both rely on this. Each slot of w and wd gets a blank sprite.
    for (int i = 0; i < 10; i++) {
      var b = Make(i.ToString(), weapons);
      Add<Image>(b);
      Add<Button>(b);
      GM.WS.w[i] = Blank();
      GM.WS.wd[i] = Blank();
    }
    VM.MainMenu = main;
    VM.PlayMenu = play;
    VM.WeaponMenu = weapons;
    VM.LobbyMenu = lobby;
    VM.ServerPanel = server;
    VM.Alret = GM.AlretText.gameObject;
    VM.Model = modelObject;
    VM.Grenade = grenade;
    VM.GM = GM;
    // Lists every panel that show reports.
    panels = new[] { main, lobby, server, play, weapons, modelObject, grenade };

    // The player is tagged Player, which the speed pickup's trigger checks before it acts.
    var player = Make("Player_01", null, "Player");
    Add<PhotonView>(player);
    Add<CharacterController>(player).center = new Vector3(0, 1, 0);
    Add<Animator>(player);
    Add<AudioSource>(player);
    var pc = Add<Player_Controller>(player);
    pc.hand = Hand(player, 10).transform;
    // Child 7 is W8, the eighth weapon. It is renamed and tagged Sword and gets a trigger sphere
    // of radius 1 centred one unit ahead.
    var sword = pc.hand.GetChild(7).gameObject;
    sword.name = sword.tag = "Sword";
    Sphere(sword, 1).center = new Vector3(0, 0, 1);
    Add<AudioSource>(sword);
    Add<Sword>(sword).PC = pc;
    pc.NamePan = NameLabel(player);
    Skin(player, shader);
    Resources.Register("Player_01", player);

    // The bot carries a trigger sphere of radius 50 on itself.
    var bot = Make("Player_AI", null, "AI");
    Add<PhotonView>(bot);
    Add<NavMeshAgent>(bot).speed = 6;
    Add<Animator>(bot);
    Sphere(bot, 50);
    var ai = Add<Ai>(bot);
    var botHand = Hand(bot, 4);
    // The bot's four weapons W1 to W4 fill HandWeapon in order.
    for (int i = 0; i < 4; i++) ai.HandWeapon[i] = botHand.transform.GetChild(i).gameObject;
    ai.NamePan = NameLabel(bot);
    var aiget = Make("Aiget", bot, "Aiget");
    Sphere(aiget, 0.8f).center = new Vector3(0, 1, 0);
    Add<aiget>(aiget);
    Skin(bot, shader).ai = true;
    Resources.Register("Player_AI", bot);

    var bullet = Make("Bullet", null, "Bullet");
    Sphere(bullet, 0.5f);
    Add<MeshRenderer>(bullet);
    Add<AudioSource>(bullet);
    Add<Bullet>(bullet);
    Resources.Register("Bullet", bullet);
    var thrown = Make("Grenade", null, "Grenade");
    // The thrown grenade has a solid collider and a Rigidbody, unlike every other prefab here.
    Sphere(thrown, 0.3f, false);
    Add<Rigidbody>(thrown);
    Add<Grenade>(thrown);
    Resources.Register("Grenade", thrown);
    var blast = Make("Explosion", null, "Explosion");
    Sphere(blast, 3);
    Add<Explosion>(blast);
    Resources.Register("Explosion", blast);
    var box = Make("ScoreBox", null, "ScoreBox");
    Sphere(box, 0.5f);
    Add<ScoreBox>(box);
    Resources.Register("ScoreBox", box);
    Pickup<medikit>("MediKit");
    Pickup<gold>("Gold");
    Pickup<speed>("Speed");
    Pickup<grena>("GItem");
    Pickup<ammo>("9ammo");
    Pickup<ammo>("10ammo");
    // From here on, AddComponent on an active, registered object runs Awake at once.
    Host.loading = false;
  }

  /// <summary>
  /// Parses with the invariant culture, so 0.5 reads the same whatever the machine's locale.
  /// </summary>
  static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

  /// <summary>Runs one of the example's commands (see the README).</summary>
  public static void Do(string line) {
    // Anything after # is dropped, and runs of spaces count as one, so a blank or comment-only
    // line does nothing. A command missing a word throws, and Program prints the message and goes
    // on.
    var w = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0) return;
    switch (w[0]) {
      // wait 1 runs 45 frames. Run stops early once the game quits or is paused.
      case "wait": Host.Run(F(w[1])); break;
      case "send": Send(w[1], w[2], w.Length > 3 ? w[3] : null); break;
      case "hold":
        // Needs all four words: name, method, arg and seconds. hold X Y Z 2 sends the tap 90
        // times, one frame apart.
        for (int i = 0; i < Mathf.RoundToInt(F(w[4]) * 45) && !Host.quit; i++) {
          Send(w[1], w[2], w[3]);
          Host.Run(1f / 45);
        }
        break;
      // The object must be active, since Find skips inactive ones. The text is the remaining words
      // joined by single spaces.
      case "type": GameObject.Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2)); break;
      case "key":
        // The key name must match a KeyCode member exactly. The key stays down for the given
        // seconds of frames and is then released.
        var key = Enum.Parse<KeyCode>(w[1]);
        Host.Press(key, true);
        Host.Run(F(w[2]));
        Host.Press(key, false);
        break;
      // Moves the mouse and runs exactly one frame with the click set.
      case "click": Host.Click(F(w[1]), F(w[2])); break;
      // While paused, wait and the frames run by key do nothing until resume.
      case "pause": Host.Pause(true); break;
      case "resume": Host.Pause(false); break;
      case "show": Show(); break;
      default: throw new ArgumentException("unknown command " + w[0]);
    }
  }

  // A tap on a control: the method of that name on the named active object, with the argument
  // converted to the type that it takes.
  static void Send(string name, string method, string arg) {
    var g = GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
    // On WeaponMenu, OnClicked N is a tap on weapon N's button, child N-1: a disabled Button takes no tap.
    if (g.GetComponent<WeaponSelect>() != null && method == "OnClicked" && arg != null && !g.transform.GetChild(int.Parse(arg) - 1).GetComponent<Button>().enabled) return;
    // Components are tried in the order they were added; the first with a method of that name and
    // with 0 parameters (no arg) or 1 (with arg) wins.
    foreach (var c in g.GetComponents<MonoBehaviour>()) {
      var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
      if (m == null) continue;
      var type = arg == null ? null : m.GetParameters()[0].ParameterType;
      // A Vector2 comes from x,y, so 1.5,2 gives (1.5, 2). A string is passed as typed, and
      // anything else is converted with the invariant culture, so 3 becomes int 3 for an int
      // parameter. An exception inside the method reaches Program wrapped, and Program prints the
      // inner message.
      object value = type == typeof(Vector2) ? new Vector2(F(arg.Split(',')[0]), F(arg.Split(',')[1]))
        : type == typeof(string) ? arg : arg == null ? null : Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
      m.Invoke(c, arg == null ? null : new[] { value });
      return;
    }
    throw new ArgumentException($"no {method} on {name}");
  }

  static void Show() {
    Console.WriteLine("panels: " + string.Join(" ", panels.Where(p => p.activeInHierarchy).Select(p => p.name)));
    var menu = panels[4].transform;
    if (menu.gameObject.activeInHierarchy) Console.WriteLine("WeaponMenu: " + string.Join(" ", Enumerable.Range(1, 10).Where(n => menu.GetChild(n - 1).GetComponent<Button>().enabled)));
    // The active objects are copied first, so the loop does not walk Host's list directly.
    foreach (var g in Host.Objects.ToList()) {
      var t = g.GetComponent<Text>();
      // A Text is printed only when it is visible and not empty. Newlines become " | ", and a
      // colour other than white is added in brackets.
      if (t != null && t.alpha > 0 && t.text.Length > 0) {
        var colour = t.color.ToString();
        Console.WriteLine($"{g.name}: {t.text.TrimEnd('\n').Replace("\n", " | ")}" + (colour == "white" ? "" : $" ({colour})"));
      }
      var s = g.GetComponent<Slider>();
      // Slider values print with two decimals, such as 0.50.
      if (s != null) Console.WriteLine($"{g.name}: {s.value.ToString("F2", CultureInfo.InvariantCulture)}");
      var p = g.GetComponent<Player_Controller>();
      if (p != null) Console.WriteLine($"player {p.name} at {p.transform.position} score {p.score}{(p.Alive ? "" : " (dead)")}");
      var a = g.GetComponent<Ai>();
      if (a != null) Console.WriteLine($"bot {a.Name} at {a.transform.position} score {a.score}{(a.Alive ? "" : " (dead)")}");
    }
  }
}
