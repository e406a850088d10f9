/*
 * Holds one tournament's name and date as text, along with its players, its rounds and the round
 * currently selected. CawPair creates rounds through AddNewRound, which fills each new round with
 * a player array, and it sets activeRound from the round manager.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SimpleFileBrowser;

public class Tournament {

    public string name, date;

    public List<TournamentPlayer> players;
    public List<Round> rounds;

    public Round activeRound;

    public Tournament(){
        players = new List<TournamentPlayer>();
        rounds = new List<Round>();
    }

    /// <summary>
    /// Returns the first player whose name matches exactly, with case counted, or null if none
    /// does.
    /// </summary>
    public TournamentPlayer FindPlayer(string n){
        for(int i = 0; i < players.Count; i++){
            if(players[i].name.Equals(n)){
                return players[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Given a snapRound, the new round reuses that round's own array rather than a copy. Round
    /// numbers count from 1: the first round added gets 1, and the third gets 3.
    /// </summary>
    public Round AddNewRound(Round snapRound = null){
        Round round = new Round();
        if(snapRound != null){
            round.players = snapRound.players;
        } else {
            round.players = new TournamentPlayer[players.Count];
            for(int i = 0; i < players.Count; i++){
                round.players[i] = players[i].Snapshot();
            }
        }
        rounds.Add(round);
        round.roundNumber = rounds.Count;
        return round;
    }

}
