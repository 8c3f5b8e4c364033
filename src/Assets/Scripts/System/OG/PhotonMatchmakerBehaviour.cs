/*
 * Wraps PUN matchmaking and reports its callbacks as MatchmakerEvents through OnMatchmakerEvent,
 * which only logs unless a subclass overrides it. JoinRace joins or creates the room for a room
 * type and scene. If the player is already in a room, it leaves first, and the switchingRoom flag
 * makes the next OnConnectedToMaster join the new room instead of reporting CONNECTED.
 * PhotonPlayerHolder keeps the player's choices in one shared instance, and Save sends them to PUN
 * as the player name and custom properties.
 */
using System.Collections;
using UnityEngine;

namespace OG;

public class PhotonMatchmakerBehaviour : MonoBehaviour
{
    private const string GAME_VERSION = "1.0";

    private string roomName;
    private byte maxPlayers;
    private bool switchingRoom;

    public void Connect()
    {
        PhotonNetwork.ConnectUsingSettings(GAME_VERSION);
    }

    public void Disconnect()
    {
        PhotonNetwork.Disconnect();
    }

    public void JoinRace(RoomType roomType, string sceneName, byte maxPlayers)
    {
        // Enum name and scene are joined, so FREE_RIDE and "Level_1" give "FREE_RIDE_Level_1", and
        // players of one type and scene share a room.
        roomName = roomType + "_" + sceneName;
        this.maxPlayers = maxPlayers;

        if (PhotonNetwork.inRoom)
        {
            switchingRoom = true;
            OnMatchmakerEvent(MatchmakerEventType.SWITCH_ROOM_STARTED, roomName);
            PhotonNetwork.LeaveRoom();
        }
        else
        {
            JoinRoom();
        }
    }

    private void JoinRoom()
    {
        // MaxPlayers counts only when the room is created; joining an existing room keeps that
        // room's limit.
        PhotonNetwork.JoinOrCreateRoom(roomName, new RoomOptions { MaxPlayers = maxPlayers });
    }

    void OnConnectedToMaster()
    {
        if (switchingRoom)
        {
            switchingRoom = false;
            JoinRoom();
        }
        else
        {
            OnMatchmakerEvent(MatchmakerEventType.CONNECTED, PhotonNetwork.playerName);
        }
    }

    void OnJoinedRoom()
    {
        OnMatchmakerEvent(MatchmakerEventType.ROOM_JOINED, PhotonNetwork.room.name);
    }

    void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        // Element 0 is the error code and element 1 the message, which is what gets reported.
        OnMatchmakerEvent(MatchmakerEventType.FAIL_TO_JOIN_ROOM, codeAndMsg[1]);
    }

    void OnPhotonCreateRoomFailed(object[] codeAndMsg)
    {
        OnMatchmakerEvent(MatchmakerEventType.FAIL_TO_CREATE_ROOM, codeAndMsg[1]);
    }

    void OnDisconnectedFromPhoton()
    {
        OnMatchmakerEvent(MatchmakerEventType.DISCONNECTED, roomName);
    }

    protected virtual void OnMatchmakerEvent<T>(MatchmakerEventType e, T arg)
    {
        Debug.Log("Matchmaker: " + e + " " + arg);
    }
}

public static class PhotonMatchmaker
{
    public static readonly PhotonPlayerHolder Player = new PhotonPlayerHolder();
}

public class PhotonPlayerHolder
{
    public string Nickname { get; set; }
    public int Car { get; set; }
    public int CarColor { get; set; }
    public int CarNumber { get; set; }

    public void Save()
    {
        PhotonNetwork.playerName = Nickname;
        PhotonNetwork.player.SetCustomProperties(new Hashtable { { "car", Car }, { "color", CarColor }, { "number", CarNumber } });
    }
}
