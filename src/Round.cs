using System.Collections.Generic;

/// <summary>
/// A tournament round: the players' standings when it was added, and its games.
/// </summary>
public class Round {
    public TournamentPlayer[] players;
    public int roundNumber;
    public List<RoundGame> games = new List<RoundGame>();

    // Paired once it has games; complete once it has games and all of them are complete.
    public bool paired => games.Count > 0;
    public bool complete => paired && NumComplete() == games.Count;

    public int NumComplete(){
        return games.FindAll(g => g.complete).Count;
    }
}

public class RoundGame {
    public TournamentPlayer starter, responder;
    public bool complete;
}
