/*
 * Stores in PlayerPrefs the dateAdded of the last ghost played, one entry per type and user id, so
 * a ghost can be classed as never played, already played, or older than the one played.
 */
using ZenroRa;
using UnityEngine;

public class GhostHistory
{
    public enum State
    {
        NeverPlayed,
        HasPlayed,
        PlayedOlder,
    }

    public string type = string.Empty;

    public GhostHistory(string type)
    {
        this.type = type;
    }

    public State GetPlayState(Ghost ghost)
    {
        string playedDateAdded = PlayerPrefs.GetString("GhostHistory_" + type + "_" + ghost.user.id, string.Empty);
        // A matching dateAdded means this ghost was played; any other stored value means an older
        // ghost was played.
        if (playedDateAdded == ghost.dateAdded)
        {
            return State.HasPlayed;
        }
        else if (playedDateAdded == string.Empty)
        {
            return State.NeverPlayed;
        }
        else
        {
            return State.PlayedOlder;
        }
    }

    public void RecordPlay(Ghost ghost)
    {
        PlayerPrefs.SetString("GhostHistory_" + type + "_" + ghost.user.id, ghost.dateAdded);
    }
}
