// Stand-in for Photon PUN 2 (Photon.Pun, Photon.Realtime, Photon.Chat): one local client and a plain
// in-memory server holding the rooms and their players. No remote peer runs here: what goes to one is logged.
using System;
using System.Collections.Generic;
using System.Linq;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Realtime
{
    public static class ErrorCode
    {
        public const short GameIdAlreadyExists = 32766;
        public const short GameDoesNotExist = 32758;
    }

    public class AuthenticationValues
    {
        public string UserId;
    }

    public class RoomOptions
    {
        public byte MaxPlayers;
        public bool PublishUserId;
    }

    public class Player
    {
        public string NickName = "";
        public int ActorNumber;
        internal Room room;
        public bool IsMasterClient => room != null && room.master == this;
    }

    public class Room
    {
        public string Name;
        public bool IsOpen = true;
        public bool IsVisible = true;
        public int PlayerTtl;
        internal readonly List<Player> players = new List<Player>();
        internal Player master;
        public int PlayerCount => players.Count;
        public Player GetPlayer(int id) => players.FirstOrDefault(p => p.ActorNumber == id);
    }

    public enum DebugLevel
    {
        OFF,
        ERROR,
        WARNING,
        INFO,
        ALL
    }

    public enum ConnectionProtocol
    {
        Udp,
        Tcp,
        WebSocket,
        WebSocketSecure
    }

    public class AppSettings
    {
        public string AppIdChat = "";
        public string AppVersion = "1.0";
        public string FixedRegion;
        public DebugLevel NetworkLogging = DebugLevel.ERROR;
        public ConnectionProtocol Protocol;
        public bool EnableProtocolFallback = true;
        public string Server;
        public int Port;
        public bool IsBestRegion => string.IsNullOrEmpty(FixedRegion);
        public bool IsDefaultNameServer => string.IsNullOrEmpty(Server);
    }

    public class LoadBalancingClient
    {
        public string AppVersion;
    }
}

namespace Photon.Chat
{
    public class ChatAppSettings
    {
        public string AppIdChat;
        public string AppVersion;
        public string FixedRegion;
        public DebugLevel NetworkLogging;
        public ConnectionProtocol Protocol;
        public bool EnableProtocolFallback;
        public string Server;
        public ushort Port;
    }
}

namespace Photon.Pun
{
    [AttributeUsage(AttributeTargets.Method)]
    public class PunRPC : Attribute
    {
    }

    public enum RpcTarget
    {
        All,
        Others,
        MasterClient,
        AllBuffered
    }

    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }

    public class MonoBehaviourPunCallbacks : MonoBehaviour
    {
        public virtual void OnConnectedToMaster() { }
        public virtual void OnJoinedLobby() { }
        public virtual void OnJoinedRoom() { }
        public virtual void OnCreateRoomFailed(short returnCode, string message) { }
        public virtual void OnJoinRoomFailed(short returnCode, string message) { }
        public virtual void OnMasterClientSwitched(Player newMasterClient) { }
        public virtual void OnPlayerEnteredRoom(Player newPlayer) { }
    }

    public class PhotonView : MonoBehaviour
    {
        // No owner: a room or scene object, which the master controls.
        internal Player owner;

        public bool IsMine => owner == null ? PhotonNetwork.IsMasterClient : owner == PhotonNetwork.LocalPlayer;

        public static PhotonView Get(Component component) => component.GetComponentInParent<PhotonView>();

        public void RPC(string methodName, RpcTarget target, params object[] parameters)
        {
            bool master = PhotonNetwork.IsMasterClient;
            bool others = PhotonNetwork.CurrentRoom != null && PhotonNetwork.CurrentRoom.PlayerCount > 1;
            if (target == RpcTarget.MasterClient ? !master : others)
            {
                Debug.Log("PUN: RPC " + methodName + " sent to " + target);
            }
            if (target == RpcTarget.All || target == RpcTarget.AllBuffered || (target == RpcTarget.MasterClient && master))
            {
                Execute(methodName, parameters);
            }
        }

        public void RPC(string methodName, Player targetPlayer, params object[] parameters)
        {
            if (targetPlayer == PhotonNetwork.LocalPlayer)
            {
                Execute(methodName, parameters);
            }
            else
            {
                Debug.Log("PUN: RPC " + methodName + " sent to " + targetPlayer?.NickName);
            }
        }

        void Execute(string methodName, object[] parameters)
        {
            // Only the first component with a matching public [PunRPC] method gets the call here.
            // PUN also finds non-public RPC methods and calls the method on every component of the
            // object that has it.
            MonoBehaviour target = gameObject.GetComponents<MonoBehaviour>().FirstOrDefault(mb => mb.GetType().GetMethod(methodName)?.IsDefined(typeof(PunRPC), true) == true);
            if (target == null)
            {
                Debug.LogError("PUN: no [PunRPC] method " + methodName + " on " + name);
                return;
            }
            EngineHost.Call(target, methodName, parameters);
        }
    }

    public static class PhotonNetwork
    {
        static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
        static List<Action<MonoBehaviourPunCallbacks>> callbacks = new List<Action<MonoBehaviourPunCallbacks>>();
        static int lastActorNumber;
        static bool connected;

        public static AuthenticationValues AuthValues;
        public static ServerSettings PhotonServerSettings = new ServerSettings();
        public static LoadBalancingClient NetworkingClient = new LoadBalancingClient();
        public static Player LocalPlayer { get; private set; } = new Player();
        public static Room CurrentRoom => LocalPlayer.room;
        public static bool IsMasterClient => LocalPlayer.IsMasterClient;
        public static string NickName { get => LocalPlayer.NickName; set => LocalPlayer.NickName = value; }

        // As in PUN: the players of the whole application, in rooms or not.
        public static int CountOfPlayers => rooms.Values.Sum(r => r.PlayerCount) + (connected && CurrentRoom == null ? 1 : 0);

        // For tests: a new server and a new local client.
        public static void Reset()
        {
            rooms.Clear();
            callbacks.Clear();
            lastActorNumber = 0;
            connected = false;
            AuthValues = null;
            PhotonServerSettings = new ServerSettings();
            LocalPlayer = new Player();
        }

        // PUN calls back from its own loop: what happened in one frame reaches the scripts in the next.
        static void Raise(Action<MonoBehaviourPunCallbacks> callback) => callbacks.Add(callback);

        internal static void Dispatch()
        {
            List<Action<MonoBehaviourPunCallbacks>> now = callbacks;
            callbacks = new List<Action<MonoBehaviourPunCallbacks>>();
            foreach (Action<MonoBehaviourPunCallbacks> callback in now)
            {
                foreach (MonoBehaviourPunCallbacks target in EngineHost.Live<MonoBehaviourPunCallbacks>(true).ToArray())
                {
                    EngineHost.Safe(() => callback(target));
                }
            }
        }

        public static bool ConnectUsingSettings()
        {
            if (connected)
            {
                return false;
            }
            connected = true;
            NetworkingClient.AppVersion = PhotonServerSettings.AppSettings.AppVersion;
            Raise(c => c.OnConnectedToMaster());
            return true;
        }

        /// <summary>
        /// Always succeeds in this stub. PUN joins a lobby only when connected to the master server
        /// and returns false otherwise.
        /// </summary>
        public static bool JoinLobby()
        {
            Raise(c => c.OnJoinedLobby());
            return true;
        }

        /// <summary>
        /// RoomOptions are ignored in this stub, so MaxPlayers and PublishUserId have no effect.
        /// PUN sends them to the server with the new room.
        /// </summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null)
        {
            if (rooms.ContainsKey(roomName))
            {
                Raise(c => c.OnCreateRoomFailed(ErrorCode.GameIdAlreadyExists, "A game with the specified id already exist."));
                return false;
            }
            Enter(new Room { Name = roomName }, LocalPlayer);
            Raise(c => c.OnJoinedRoom());
            return true;
        }

        public static bool JoinRoom(string roomName)
        {
            if (!rooms.TryGetValue(roomName, out Room room) || !room.IsOpen)
            {
                Raise(c => c.OnJoinRoomFailed(ErrorCode.GameDoesNotExist, "Game does not exist"));
                return false;
            }
            Enter(room, LocalPlayer);
            Raise(c => c.OnJoinedRoom());
            return true;
        }

        static void Enter(Room room, Player player)
        {
            player.ActorNumber = ++lastActorNumber;
            player.room = room;
            room.players.Add(player);
            room.master = room.master ?? player;
            rooms[room.Name] = room;
        }

        // Leaves the room (an empty room goes away, a master's leaving hands the room on) and the server.
        public static void Disconnect()
        {
            // Takes effect at once and raises no OnDisconnected, whereas PUN disconnects
            // asynchronously and then calls OnDisconnected.
            Room room = CurrentRoom;
            if (room != null)
            {
                room.players.Remove(LocalPlayer);
                room.master = room.players.FirstOrDefault();
                if (room.PlayerCount == 0)
                {
                    rooms.Remove(room.Name);
                }
            }
            LocalPlayer.room = null;
            connected = false;
        }

        /// <summary>
        /// An empty body in this stub, whereas PUN sends its queued outgoing messages at once.
        /// </summary>
        public static void SendAllOutgoingCommands()
        {
        }

        /// <summary>
        /// Only loads the scene locally. In PUN, with AutomaticallySyncScene on, the master's
        /// LoadLevel also makes the other clients load it.
        /// </summary>
        public static void LoadLevel(string levelName) => SceneManager.LoadScene(levelName);

        /// <summary>
        /// The group and data arguments are ignored here. PUN hands data to the new object as its
        /// PhotonView's InstantiationData.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null) => Spawn(prefabName, position, rotation, LocalPlayer);

        public static GameObject InstantiateRoomObject(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null) => Spawn(prefabName, position, rotation, null);

        /// <summary>
        /// Only the local object is destroyed here. PUN also removes it on the other clients.
        /// </summary>
        public static void Destroy(GameObject targetGo) => UnityEngine.Object.Destroy(targetGo);

        // For the host: another player's room, and another player entering the current room.
        public static Room OpenRoomOf(string roomName, string nickName)
        {
            Room room = new Room { Name = roomName };
            Enter(room, new Player { NickName = nickName });
            return room;
        }

        public static Player EnterCurrentRoom(string nickName)
        {
            Player player = new Player { NickName = nickName };
            Enter(CurrentRoom, player);
            Raise(c => c.OnPlayerEnteredRoom(player));
            return player;
        }

        // For the host: the copy of what another player instantiated, as it arrives here.
        public static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, Player owner)
        {
            GameObject go = UnityEngine.Object.Instantiate((GameObject)Resources.Load(prefabName, typeof(GameObject)), position, rotation);
            foreach (PhotonView view in go.Tree().SelectMany(g => g.GetComponents<PhotonView>()))
            {
                view.owner = owner;
            }
            return go;
        }
    }
}
