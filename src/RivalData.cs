/*
 * Holds the name and score labels that display one leaderboard entry.
 */
using UnityEngine;

public class RivalData : MonoBehaviour {

    public UILabel rivalName;
    public UILabel rivalScore;
}
