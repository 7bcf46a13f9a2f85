/*
 * Builds the arena leaderboard from Photon's player list. Each player's id, name and score go into
 * Player records, which are sorted highest score first and written into the rows held in
 * playerNames. A row's second child text shows the arena score of the tagged scene object whose
 * PhotonView owner has the same name. Start fills the rows once, and OnOpenStat shows the panel
 * and refreshes the rows every physics step until OnCloseStat clears the open flag. Rows beyond
 * the player count are blanked.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Orders players by descending score, so List.Sort puts the top scorer at index 0; for example,
/// scores 3 and 7 compare as +1, which places 7 first. Equal scores return 0, and because List.Sort
/// is unstable, tied players may come out in any order.
/// </summary>
class CompInv<T> : IComparer<T> where T : Player
{
    public int Compare(T x, T y)
    {
        if (x.score < y.score)
        {
            return +1;
        }
        else if (x.score > y.score)
        {
            return -1;
        }
        else
        {
            return 0;
        }
    }
}

[System.Serializable]
public class Player
{
    public int id;
    public string name;
    public int score;
    public int honor;

    public Player(int playerId, string playerName, int playerScore)
    {
        id = playerId;
        name = playerName;
        score = playerScore;
    }

    public static int MyClassCompareDate(int sc1, int sc2)
    {
        return sc1.CompareTo(sc2);
    }
}

public class ArenaStatList : Photon.MonoBehaviour
{
    public GameObject[] playerNames;
    public GameObject statList;
    public List<Player> players = new List<Player>();
    /// <summary>
    /// Keeps the OpenUpdate loop running; only OnOpenStat sets it and only OnCloseStat clears it.
    /// </summary>
    private bool open;
    CompInv<Player> cp = new CompInv<Player>();

    void Start()
    {
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            players.Add(new Player(p.ID, p.name, p.GetScore()));
        }
        players.Sort(cp);

        for (int i = 0; i < playerNames.Length; i++)
        {
            if (i < players.Count)
            {
                playerNames[i].GetComponent<Text>().text = players[i].name;
                playerNames[i].transform.GetChild(0).GetComponent<Text>().text = players[i].score.ToString();
                // The search runs inside the row loop, so every filled row rescans all
                // Player-tagged objects and rewrites each matched row.
                var player = GameObject.FindGameObjectsWithTag("Player");

                foreach(GameObject element in player)
                {
                    for(int x = 0; x < players.Count; x++)
                    {
                        // Writes into row x, the player's position after sorting, so the arena
                        // score lines up with the name written for that player rather than with
                        // row i.
                        if(element.GetComponent<PhotonView>().owner.name == players[x].name)
                        {
                            // The (int) cast drops any fractional part before the value is turned
                            // into text.
                            playerNames[x].transform.GetChild(1).GetComponent<Text>().text = (int)element.GetComponent<NetworkPlayer>().ArenaScore + "";
                        }
                    }
                }
            }
            else
            {
                // Blanks unused rows, including the arena-score child, so a player who has left no
                // longer shows.
                playerNames[i].GetComponent<Text>().text = string.Empty;
                playerNames[i].transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                playerNames[i].transform.GetChild(1).GetComponent<Text>().text = string.Empty;
            }
        }
    }

    void UpdateList()
    {
        // Clears the list first; without this, each refresh would append another copy of every
        // player.
        players.Clear();
        foreach (PhotonPlayer p in PhotonNetwork.playerList)
        {
            players.Add(new Player(p.ID, p.name, p.GetScore()));
        }
        players.Sort(cp);

        for (int i = 0; i < playerNames.Length; i++)
        {
            if (i < players.Count)
            {
                playerNames[i].GetComponent<Text>().text = players[i].name;
                playerNames[i].transform.GetChild(0).GetComponent<Text>().text = players[i].score.ToString();
                var player = GameObject.FindGameObjectsWithTag("Player");

                foreach (GameObject element in player)
                {
                    for (int x = 0; x < players.Count; x++)
                    {
                        if (element.GetComponent<PhotonView>().owner.name == players[x].name)
                        {
                            playerNames[x].transform.GetChild(1).GetComponent<Text>().text = (int)element.GetComponent<NetworkPlayer>().ArenaScore + "";
                        }
                    }
                }
            }
            else
            {
                playerNames[i].GetComponent<Text>().text = string.Empty;
                playerNames[i].transform.GetChild(0).GetComponent<Text>().text = string.Empty;
                playerNames[i].transform.GetChild(1).GetComponent<Text>().text = string.Empty;
            }
        }
    }

    public void OnOpenStat()
    {
        statList.SetActive(true);
        open = true;
        // Each call starts a new coroutine, and the open flag is the only thing that stops them.
        StartCoroutine(OpenUpdate());
    }

    IEnumerator OpenUpdate()
    {
        while (open)
        {
            UpdateList();

            // Waits one physics step, so the table is rebuilt at the fixed update rate while the
            // panel is open.
            yield return new WaitForFixedUpdate();
        }
    }

    public void OnCloseStat()
    {
        statList.SetActive(false);
        // Clearing the flag ends OpenUpdate at its next loop check, after the current wait.
        open = false;
    }
}
