/// <summary>
/// Two enums: the game's phases, and which models the AI cars may get.
/// </summary>
public enum GameState
{
    IDLE,
    COUNTDOWN,
    STARTED,
    FINISHED
}

public enum AIRandomType
{
    ALL_CARS,
    EXCLUDE_PLAYER_CAR,
    ONLY_PLAYER_CAR
}
