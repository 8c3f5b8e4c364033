/*
 * Game modes, room kinds and the events that PhotonMatchmakerBehaviour reports through
 * OnMatchmakerEvent.
 */
namespace OG;

public enum GameType
{
    FREE_RIDE,
    MULTIPLAYER_FREE_RIDE
}

public enum RoomType
{
    FREE_RIDE
}

public enum MatchmakerEventType
{
    CONNECTED,
    SWITCH_ROOM_STARTED,
    ROOM_JOINED,
    FAIL_TO_JOIN_ROOM,
    FAIL_TO_CREATE_ROOM,
    DISCONNECTED
}
