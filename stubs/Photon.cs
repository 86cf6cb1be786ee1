// Stand-in for Photon Unity Networking (PUN) and its game server: one server inside this process,
// with rooms keyed by the game version, networked objects and RPCs. No address is ever dialled.
// Players of other clients are joined by the host or a test (JoinOther, InstantiateFor).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient }
public enum CloudRegionCode { none, eu, us, asia, jp, au }
public enum DisconnectCause { MaxCcuReached }
public class PunRPC : Attribute { }

public class RoomOptions {
  public byte maxPlayers;
}

public class PhotonPlayer {
  public int ID = -1;
  public string name = "";
  public int score;
  public void SetScore(int score) => this.score = score;
}

/// <summary>Settings that are kept; nothing here dials an address.</summary>
public class ServerSettings {
  public CloudRegionCode PreferredRegion;
  public void UseCloudBestRegion(string appId) => PreferredRegion = CloudRegionCode.none;
  public void UseCloud(string appId) { }
  public void UseMyServer(string serverAddress, int serverPort, string appId) { }
}

public static class SceneManagerHelper {
  public static int ActiveSceneBuildIndex => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
}

public static class PhotonNetwork {
  class Room {
    public string version;
    public int max, last;
    public List<PhotonPlayer> players = new List<PhotonPlayer>();
    public PhotonPlayer master;
  }

  static readonly List<Room> rooms = new List<Room>();
  static readonly List<PhotonView> views = new List<PhotonView>();
  static Room room;
  static string version;
  static int session;
  static bool disconnecting;

  public static bool autoJoinLobby = true, connected, connecting;
  public static ServerSettings PhotonServerSettings = new ServerSettings();
  public static PhotonPlayer player = new PhotonPlayer();
  public static string playerName { get => player.name; set => player.name = value; }
  public static bool isMasterClient => room != null && room.master == player;

  internal static void Reset() {
    Disconnect();
    disconnecting = false;
    rooms.Clear();
    autoJoinLobby = true;
    PhotonServerSettings = new ServerSettings();
    player = new PhotonPlayer();
  }

  // Callbacks reach every active object in the next frame, unless the connection was dropped since.
  static void Later(Action a) {
    var s = session;
    Host.Later(() => { if (s == session) a(); });
  }

  /// <summary>Refused (false) while a disconnect is pending: it completes only in the next frame.</summary>
  public static bool ConnectUsingSettings(string gameVersion) {
    if (disconnecting) return false;
    version = gameVersion;
    connecting = true;
    Later(() => {
      connecting = false;
      connected = true;
      Host.Broadcast(autoJoinLobby ? "OnJoinedLobby" : "OnConnectedToMaster");
    });
    return true;
  }

  /// <summary>Leaves the room; this client's copies of networked objects go with it.</summary>
  public static void Disconnect() {
    session++;
    disconnecting = true;
    Host.Later(() => disconnecting = false);
    connected = connecting = false;
    if (room == null) return;
    room.players.Remove(player);
    if (room.master == player) room.master = room.players.FirstOrDefault();
    if (room.players.Count == 0) rooms.Remove(room);
    room = null;
    foreach (var v in views) UnityEngine.Object.Destroy(v.gameObject);
    views.Clear();
  }

  public static void JoinRandomRoom() => Later(() => {
    var r = rooms.FirstOrDefault(x => x.version == version && x.players.Count < x.max);
    if (r == null) Host.Broadcast("OnPhotonRandomJoinFailed");
    else Join(r, false);
  });

  public static void CreateRoom(string roomName, RoomOptions roomOptions, object typedLobby) => Later(() => {
    var r = new Room { version = version, max = roomOptions.maxPlayers };
    rooms.Add(r);
    Join(r, true);
  });

  static void Join(Room r, bool created) {
    room = r;
    player.ID = ++r.last;
    r.players.Add(player);
    r.master ??= player;
    if (created) Host.Broadcast("OnCreatedRoom");
    Host.Broadcast("OnJoinedRoom");
  }

  /// <summary>A player of another client joins this client's room, as the server would report it.</summary>
  public static PhotonPlayer JoinOther(string name) {
    var p = new PhotonPlayer { ID = ++room.last, name = name };
    room.players.Add(p);
    return p;
  }

  public static void SetMasterClient(PhotonPlayer masterClientPlayer) {
    if (room != null) room.master = masterClientPlayer;
  }

  public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) =>
    InstantiateFor(player, prefabName, position, rotation, data);

  public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data) =>
    InstantiateFor(null, prefabName, position, rotation, data);

  /// <summary>Copies the prefab for its owner (null: the room); only in a room.</summary>
  public static GameObject InstantiateFor(PhotonPlayer owner, string prefabName, Vector3 position, Quaternion rotation, object[] data) {
    if (room == null) return null;
    var go = (GameObject)UnityEngine.Object.Instantiate(Resources.Load(prefabName), position, rotation);
    var view = go.GetComponent<PhotonView>();
    view.owner = owner;
    view.instantiationData = data;
    views.Add(view);
    return go;
  }

  public static void Destroy(GameObject go) {
    views.RemoveAll(v => ReferenceEquals(v.gameObject, go));
    UnityEngine.Object.Destroy(go);
  }
}

public class PhotonView : UnityEngine.MonoBehaviour {
  internal PhotonPlayer owner;
  public object[] instantiationData;
  public bool isMine => owner == null ? PhotonNetwork.isMasterClient : owner == PhotonNetwork.player;

  /// <summary>
  /// Runs the [PunRPC] method on this client for All, and for MasterClient when this client is
  /// master; the rest reaches only the other clients. A method whose one parameter is object[] gets
  /// the arguments as that array.
  /// </summary>
  public void RPC(string methodName, PhotonTargets target, params object[] parameters) {
    if (target == PhotonTargets.Others || target == PhotonTargets.MasterClient && !PhotonNetwork.isMasterClient) return;
    foreach (var c in GetComponents<UnityEngine.MonoBehaviour>()) {
      foreach (var m in Host.Methods(c.GetType(), methodName).Where(m => m.IsDefined(typeof(PunRPC)))) {
        var ps = m.GetParameters();
        Host.Invoke(m, c, ps.Length == 1 && ps[0].ParameterType == typeof(object[]) ? new object[] { parameters } : parameters ?? new object[0]);
      }
    }
  }
}

namespace Photon {
  public class MonoBehaviour : UnityEngine.MonoBehaviour { }
}
