/*
 * Holds the background sprite and the rank, name and score labels of one row created from the
 * leaderboard prefab.
 */
using UnityEngine;

public class UiScoreRow : MonoBehaviour
{
    public UISprite BackGround;
    public UILabel rankLable;
    public UILabel nameLable;
    public UILabel scoreLable;
}
