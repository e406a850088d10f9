using System.Collections.Generic;

/// <summary>
/// A player's standing in a tournament.
/// </summary>
public class TournamentPlayer {
    public string name;
    public float rating;
    public int wins, games, spread;

    // A copy of the standing, as a round keeps it.
    public TournamentPlayer Snapshot(){
        return (TournamentPlayer)MemberwiseClone();
    }
}

/// <summary>
/// Standings order: most wins first, then the larger spread, then the higher rating.
/// </summary>
public class SortPlayer : IComparer<TournamentPlayer> {
    public int Compare(TournamentPlayer a, TournamentPlayer b){
        if(a.wins != b.wins) return b.wins.CompareTo(a.wins);
        if(a.spread != b.spread) return b.spread.CompareTo(a.spread);
        return b.rating.CompareTo(a.rating);
    }
}
