// Stand-in for Photon PUN and its server, in this process: rooms live in memory, and the answers come as PUN's callbacks
// to the scene's MonoBehaviours on a later frame, as over a network.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomOptions
{
    public byte MaxPlayers;
}

public class Room
{
    public string name;
    public byte MaxPlayers;
    public int PlayerCount;
}

public class PhotonPlayer
{
    public string NickName;
    public Hashtable CustomProperties = new Hashtable();

    public void SetCustomProperties(Hashtable properties)
    {
        foreach (DictionaryEntry entry in properties) CustomProperties[entry.Key] = entry.Value;
    }
}

/// <summary>
/// Empty here; PUN's PhotonView carries a view ID and syncs the components it observes.
/// </summary>
public class PhotonView : MonoBehaviour { }

public static class PhotonServer
{
    public static Dictionary<string, Room> rooms = new Dictionary<string, Room>();
}

public static class PhotonNetwork
{
    public static PhotonPlayer player = new PhotonPlayer();
    public static bool connected { get; private set; }
    public static Room room { get; private set; }
    public static bool inRoom => room != null;

    public static string playerName
    {
        get => player.NickName;
        set => player.NickName = value;
    }

    /// <summary>
    /// The version is ignored here; PUN uses it to keep players of different versions apart.
    /// </summary>
    public static bool ConnectUsingSettings(string gameVersion)
    {
        connected = true;
        return PhotonHandler.Send("OnConnectedToMaster");
    }

    public static void Disconnect()
    {
        Leave();
        connected = false;
        PhotonHandler.Send("OnDisconnectedFromPhoton");
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions)
    {
        if (!PhotonServer.rooms.TryGetValue(roomName, out Room joined))
        {
            PhotonServer.rooms[roomName] = joined = new Room { name = roomName, MaxPlayers = roomOptions.MaxPlayers };
        }
        if (joined.MaxPlayers > 0 && joined.PlayerCount >= joined.MaxPlayers)
        {
            return PhotonHandler.Send("OnPhotonJoinRoomFailed", new object[] { (short)32765, "Game full" });
        }
        joined.PlayerCount++;
        room = joined;
        return PhotonHandler.Send("OnJoinedRoom");
    }

    // Back on the master server after leaving, as PUN does.
    public static bool LeaveRoom()
    {
        Leave();
        return PhotonHandler.Send("OnConnectedToMaster");
    }

    static void Leave()
    {
        if (inRoom) room.PlayerCount--;
        room = null;
    }

    /// <summary>
    /// Only a local copy is made from Resources, and the group is ignored; PUN also creates it for
    /// the room's other players.
    /// </summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group) =>
        Object.Instantiate(Resources.Load<GameObject>(prefabName), position, rotation);
}

// Lives in the scene: a scene load drops the answers on their way.
public class PhotonHandler : MonoBehaviour
{
    static PhotonHandler instance;
    List<(int frame, string name, object arg)> messages = new List<(int, string, object)>();

    internal static bool Send(string name, object arg = null)
    {
        if (!instance)
        {
            instance = new GameObject("PhotonMono").AddComponent<PhotonHandler>();
        }
        instance.messages.Add((Time.frameCount, name, arg));
        return true;
    }

    void Update()
    {
        foreach ((int frame, string name, object arg) message in messages.FindAll(m => m.frame < Time.frameCount))
        {
            messages.Remove(message);
            foreach (MonoBehaviour behaviour in FindObjectsOfType<MonoBehaviour>())
            {
                behaviour.Call(message.name, message.arg);
            }
        }
    }
}
