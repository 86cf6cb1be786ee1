/*
 * Drives the Photon connection from region choice to a joined room, and back again after failures.
 * ServerSelect configures the server, switches the view to login and starts a connect.
 * OnConnectedToMaster then joins a random room, and OnPhotonRandomJoinFailed with Roomjoin retries
 * once before creating a room. The ConnectInUpdate flag is the shared gate: ServerSelect clears
 * it, while pausing, joining a room and the delayed Connect1sec and Connect2sec callbacks set it
 * again, so Update calls ServerSelect the next time the client is found disconnected. The chosen
 * server index is kept in servertype and in the "Server" PlayerPref.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Text;

public class ServerManager : Photon.MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; other components reach ServerSelect and the callbacks through it.
    /// </summary>
    public static ServerManager SM;
    GameManager GM;
    public Text ServerText;

    /// <summary>
    /// While true, pausing or resuming the app leaves the connection alone.
    /// </summary>
    public bool ad = false;

    private const string appId = "YOUR_PHOTON_APP_ID";

    private string connectstring = "Connect to Server...";
    private string connectstring2 = "Server is full,\nReconnect...";
    private string connectstring3 = "Server connect Err,\nAnother Server Connect";
    string Servername = "US";
    public bool AutoConnect = true;
    /// <summary>
    /// First part of the game version passed to ConnectUsingSettings.
    /// </summary>
    public byte Version = 10;

    /// <summary>
    /// When true, Update starts a new ServerSelect as soon as the client is not connected and
    /// AutoConnect is set.
    /// </summary>
    bool ConnectInUpdate = true;

    /// <summary>
    /// pauseStatus is not read, so both pausing and resuming disconnect; the re-armed Update
    /// reconnects afterwards.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (ad == false)
        {
            ConnectInUpdate = true;
            if (PhotonNetwork.connected == true)
                PhotonNetwork.Disconnect();
        }
    }

    public void Awake()
    {
        SM = this;
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        // A Korean system language gets Korean texts and server 3 as the default; every other
        // language defaults to 0, the best-region cloud. A saved "Server" value overrides either
        // default.
        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            connectstring = "서버와 접속합니다...";
            connectstring2 = "서버가 꽉찼습니다. 재접속합니다...";
            connectstring3 = "서버점검중! 다른서버를 찾습니다";
            servertype = PlayerPrefs.GetInt("Server", 3);
        }
        else
        {
            servertype = PlayerPrefs.GetInt("Server", 0);
        }
        GM.AlretText.GetComponent<AlertText>().setText(connectstring, 3, 1);

        // With the lobby off, OnConnectedToMaster is the callback that starts room joining.
        PhotonNetwork.autoJoinLobby = false;
    }

    // Use this for initialization
    public virtual void Start()
    {

    }

    /// <summary>
    /// Holds index 0 to 6 as handled in ServerSelect; Connect1sec resets it to 0.
    /// </summary>
    int servertype = 0;
    /// <summary>
    /// An index outside 0 to 6 leaves the server settings as they were, but a connect is still
    /// started with them.
    /// </summary>
    public void ServerSelect(int i)
    {
        // Dropping the current or pending connection first lets the new settings take effect.
        if (PhotonNetwork.connected == true || PhotonNetwork.connecting == true)
            PhotonNetwork.Disconnect();

        // Cleared so no old region label shows until OnJoinedRoom writes a new one.
        ServerText.text = string.Empty;
        servertype = i;
        PlayerPrefs.SetInt("Server", i);

        if (i == 0)
        {
            PhotonNetwork.PhotonServerSettings.UseCloudBestRegion(ServerManager.appId);
            Servername = "Best";
        }
        if (i == 1)
        {
            PhotonNetwork.PhotonServerSettings.UseCloud(ServerManager.appId);
            PhotonNetwork.PhotonServerSettings.PreferredRegion = CloudRegionCode.us;
            Servername = "US";
        }
        if (i == 2)
        {

            PhotonNetwork.PhotonServerSettings.UseCloud(ServerManager.appId);
            PhotonNetwork.PhotonServerSettings.PreferredRegion = CloudRegionCode.eu;
            Servername = "Eu";
        }
        if (i == 3)
        {
            PhotonNetwork.PhotonServerSettings.UseMyServer("203.0.113.10", 5055, null);
            Servername = "Korea";
        }
        if(i == 4)
        {
            PhotonNetwork.PhotonServerSettings.UseCloud(ServerManager.appId);
            PhotonNetwork.PhotonServerSettings.PreferredRegion = CloudRegionCode.jp;
            Servername = "Jp";
        }
        if (i == 5)
        {
            PhotonNetwork.PhotonServerSettings.UseCloud(ServerManager.appId);
            PhotonNetwork.PhotonServerSettings.PreferredRegion = CloudRegionCode.asia;
            Servername = "Asia";
        }

        if(i == 6)
        {
            PhotonNetwork.PhotonServerSettings.UseCloud(ServerManager.appId);
            PhotonNetwork.PhotonServerSettings.PreferredRegion = CloudRegionCode.au;
            Servername = "Au";
        }

        // Returns the UI to the lobby view while connecting.
        ViewManager.VM.inLogin();

        // Disarmed so Update does not call ServerSelect again every frame while this attempt runs.
        ConnectInUpdate = false;
        GM.Reset();
        // Starts the repeating connecting message, which stops itself once connected.
        Invoke("Connecttext", 1.5f);
        // The game version string is "<Version>.<scene index>", e.g. 10 and scene 0 give "10.0".
        // Clients only meet when both parts match. A connect refused while the disconnect above is
        // still pending re-arms Update, which tries again once it is done.
        if (!PhotonNetwork.ConnectUsingSettings(Version + "." + SceneManagerHelper.ActiveSceneBuildIndex))
            ConnectInUpdate = true;
    }

    /// <summary>
    /// Scheduled after a failed connect: the next attempt from Update falls back to the best-region
    /// server.
    /// </summary>
    public void Connect1sec()
    {
        ConnectInUpdate = true;
        servertype = 0;
    }

    /// <summary>
    /// Scheduled when the server is full: the next attempt uses the same server.
    /// </summary>
    public void Connect2sec()
    {
        ConnectInUpdate = true;
    }

    /// <summary>
    /// Re-schedules itself every 1.5 seconds until connected. The text is the server name joined
    /// directly to the message, e.g. "US" and "Connect to Server..." give "USConnect to Server...".
    /// </summary>
    public void Connecttext()
    {
        if (!PhotonNetwork.connected)
        {
            StringBuilder SB = new StringBuilder();
            SB.Append(Servername);
            SB.Append(connectstring);
            GM.AlretText.GetComponent<AlertText>().setText(SB.ToString(), 3, 1);
            Invoke("Connecttext", 1.5f);
        }
    }

    // Update is called once per frame
    public virtual void Update()
    {
        // ServerSelect clears ConnectInUpdate, so this fires once per arming.
        if (ConnectInUpdate && AutoConnect && !PhotonNetwork.connected)
        {
            ServerSelect(servertype);
        }
    }

    public virtual void OnFailedToConnectToPhoton()
    {
        // Best region is set here, and the Connect1sec path sets it again through ServerSelect(0).
        PhotonNetwork.PhotonServerSettings.UseCloudBestRegion(ServerManager.appId);
        GM.AlretText.GetComponent<AlertText>().setText(connectstring3, 3, 2);
        Invoke("Connect1sec", 1.5f);
    }

    public virtual void OnConnectionFail(DisconnectCause cause)
    {
        // Only a full server is handled; other causes show nothing and do not re-arm from this
        // callback.
        if (cause == DisconnectCause.MaxCcuReached)
        {
            GM.AlretText.GetComponent<AlertText>().setText(connectstring2, 3, 2);
            Invoke("Connect2sec", 1.5f);
        }
    }

    public virtual void OnConnectedToMaster()
    {
        // Joins straight from the master server because the lobby is skipped.
        PhotonNetwork.JoinRandomRoom();
    }

    public virtual void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    // 렌덤으로 방에 입장하는데 실패했을 경우 아래 메소드를 콜백받음
    public virtual void OnPhotonRandomJoinFailed()
    {
        StringBuilder SB = new StringBuilder();
        SB.Append(Servername);
        SB.Append(connectstring);
        ViewManager.VM.AlretText1s(SB.ToString());
        // Each failed random join leads here, and then to Roomjoin 1.2 seconds later.
        Invoke("Roomjoin", 1.2f);
    }

    /// <summary>
    /// Counts random-join failures since the last joined room; OnJoinedRoom resets it.
    /// </summary>
    int failcount = 0;
    public void Roomjoin()
    {
        failcount++;
        // The first failure (count 1) retries a random join; the second (count 2) creates a room
        // instead.
        if (failcount < 2)
            PhotonNetwork.JoinRandomRoom();
        else
        {
            RoomOptions RO = new RoomOptions();
            RO.maxPlayers = 25;
            // A null name lets the server assign one; the room holds up to 25 players.
            PhotonNetwork.CreateRoom(null, RO, null);
        }
    }

    public virtual void OnFailedToConnectToPhoton(DisconnectCause cause)
    {

    }

    public void OnJoinedRoom()
    {
        StringBuilder SB = new StringBuilder();
        // Index 3 is labelled Korea without checking the region. Others are labelled from
        // PreferredRegion, e.g. eu gives "Europe Server Ver" followed by Application.version. A
        // region outside the five listed leaves the label empty.
        if (servertype != 3)
        {
            if (PhotonNetwork.PhotonServerSettings.PreferredRegion == CloudRegionCode.asia)
            {
                SB.Append("Asia Server");
                SB.Append(" Ver");
                SB.Append(Application.version);
                ServerText.text = SB.ToString();
            }
            else if (PhotonNetwork.PhotonServerSettings.PreferredRegion == CloudRegionCode.au)
            {
                SB.Append("Austrailia Server");
                SB.Append(" Ver");
                SB.Append(Application.version);
                ServerText.text = SB.ToString();
            }
            else if (PhotonNetwork.PhotonServerSettings.PreferredRegion == CloudRegionCode.eu)
            {
                SB.Append("Europe Server");
                SB.Append(" Ver");
                SB.Append(Application.version);
                ServerText.text = SB.ToString();
            }
            else if (PhotonNetwork.PhotonServerSettings.PreferredRegion == CloudRegionCode.jp)
            {
                SB.Append("Japan Server");
                SB.Append(" Ver");
                SB.Append(Application.version);
                ServerText.text = SB.ToString();
            }
            else if (PhotonNetwork.PhotonServerSettings.PreferredRegion == CloudRegionCode.us)
            {
                SB.Append("US Server");
                SB.Append(" Ver");
                SB.Append(Application.version);
                ServerText.text = SB.ToString();
            }
        }
        else
        {
            SB.Append("Korea Server");
            SB.Append(" Ver");
            SB.Append(Application.version);
            ServerText.text = SB.ToString();
        }

        // Re-armed so a later disconnect, e.g. from pausing, reconnects through Update.
        failcount = 0;
        ConnectInUpdate = true;
        ViewManager.VM.inMenu();
    }
}
