/*
 * Downloads a tab-separated leaderboard from URL, parses it into fullList and shows it in one of
 * three views chosen by buttons A (Facebook friends), B (a seven-row window around the current
 * player) and C (top ten). If no data is cached, OnEnable starts the download together with a
 * Facebook friends request and loads the saved Facebook user; otherwise it redraws view A.
 * DownloadData hands the text to ParseData and then calls SortNow for view A. SortNow assigns
 * ranks, builds the list for the chosen view, updates the tab sprites and calls Show, which
 * creates rows from prefab on first use and fills in their labels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Globalization;

public class Ranking : MonoBehaviour
{
    /// <summary>
    /// One parsed leaderboard line. SortNow sets rank from the entry's position in fullList;
    /// ParseData sets id, name, score and trash.
    /// </summary>
    class Leaderboard
    {
        public int rank;
        public string id;
        public string trash;
        public string name;
        public string trash_02;
        public int score;
    }

    /// <summary>
    /// Address the leaderboard text is requested from. Each line of the response is one entry.
    /// </summary>
    public string URL;

    public string secret;
    public GameObject prefab;
    public UILabel info;

    public UIButton buttonA, buttonB, buttonC;
    public UISprite buttonA_Sprite, buttonB_Sprite, buttonC_Sprite;
    /// <summary>
    /// Sprite names swapped onto the three tab buttons in SortNow, so the selected view appears
    /// pressed.
    /// </summary>
    public string spritePressed;
    public string spriteNotPressed;

    FacebookFriendsResult tmpFBresult;

    public GameObject mSortFriends;
    public GameObject mSortAll;
    public GameObject mSortTop;

    /// <summary>
    /// Current Facebook user, replaced in OnEnable from saved data. Its id picks the highlighted
    /// row in every view and the user's own entry in the friends view.
    /// </summary>
    FacebookMeResult curUserData = new FacebookMeResult();

    /// <summary>
    /// Raw downloaded text. When it is non-empty, OnEnable skips the download and only redraws view
    /// A.
    /// </summary>
    public string mData;

    /// <summary>
    /// Colors for the current user's labels and for all others. They are applied only when
    /// curUserData has an id.
    /// </summary>
    public Color normalColor = Color.white;
    public Color highlightColor = Color.white;
    /// <summary>
    /// All parsed entries in file order. Ranks come from this order, so view C shows the first ten
    /// lines as ranks 1 to 10.
    /// </summary>
    BetterList<Leaderboard> fullList = new BetterList<Leaderboard>();

    BetterList<Leaderboard> topList = new BetterList<Leaderboard>();
    /// <summary>
    /// Cleared on every SortNow call and refilled only for view B, with the entries whose score is
    /// not zero.
    /// </summary>
    BetterList<Leaderboard> curPlayerList = new BetterList<Leaderboard>();
    /// <summary>
    /// Built only once, on the first view A selection after Facebook friends have arrived; later
    /// calls reuse it.
    /// </summary>
    BetterList<Leaderboard> friendsList = new BetterList<Leaderboard>();
    /// <summary>
    /// Filled by the getFriends callback. It stays empty after an error or a null result.
    /// </summary>
    BetterList<FacebookFriend> fbFriends = new BetterList<FacebookFriend>();

    private UIGrid mGrid;
    private UIGrid mGridFriends;
    private UIGrid mGridTop;
    bool isDownloading = false;

    /// <summary>
    /// Rows are created on the first draw of each view and reused after that: 7 for view B, 10 for
    /// view C, and for view A one per friends entry at that time.
    /// </summary>
    private UiScoreRow[] mChildren;
    private UiScoreRow[] mFriendsChildrem;
    private UiScoreRow[] mTopChildren;

    private bool _hasFriendPermision;

    /// <summary>
    /// The en-US grouping makes N0 print 1234567 as 1,234,567.
    /// </summary>
    NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;

    void Awake()
    {
        mGridFriends = mSortFriends.GetComponent<UIGrid>();
        mGrid = mSortAll.GetComponent<UIGrid>();
        mGridTop = mSortTop.GetComponent<UIGrid>();
        // Assigning with = instead of += replaces any click delegate already on these buttons, so
        // each click reaches only SortNow.
        UIEventListener.Get(buttonA.gameObject).onClick = SortNow;
        UIEventListener.Get(buttonB.gameObject).onClick = SortNow;
        UIEventListener.Get(buttonC.gameObject).onClick = SortNow;
        // The tab buttons stay disabled until OnEnable finds parsed entries.
        buttonA.enabled = false;
        buttonB.enabled = false;
        buttonC.enabled = false;
    }

    void OnEnable()
    {
        bool enable = fullList.size > 0;
        buttonA.enabled = enable;
        buttonB.enabled = enable;
        buttonC.enabled = enable;
        if (string.IsNullOrEmpty(mData))
        {
            // Only a cellular or local network counts as online. Otherwise the message is shown
            // and nothing is fetched.
            if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                // The flag stops a second download from starting while one is still in flight. It
                // is cleared at the end of DownloadData, or in OnDisable if that is never reached.
                if (!isDownloading)
                {
                    isDownloading = true;
                    info.text = "Loading...";
                    info.enabled = true;
                    GetFriends();

                    // LoadFB runs synchronously before the coroutine starts, so curUserData is
                    // already set when the response is parsed and sorted.
                    curUserData = InventorySaveLoad.LoadFB(InventorySaveLoad.Inventory.FBUser);
                    StartCoroutine(DownloadData());
                }
            }
            else
            {
                info.text = "No Internet Connection";
                info.enabled = true;
            }
        }
        else
        {
            // With cached data, only view A is redrawn from the existing lists; SortNow is not run
            // again.
            Show(buttonA.gameObject);
        }
    }

    /// <summary>
    /// Deactivating the menu stops DownloadData before it clears the flag, so it is cleared here and
    /// the next OnEnable downloads again.
    /// </summary>
    void OnDisable()
    {
        isDownloading = false;
    }

    /// <summary>
    /// Requests URL with a User-Agent header. On success it parses the text, releases the request
    /// and selects view A. On a response error it shows a message, and in every case it finally
    /// clears the download flag.
    /// </summary>
    IEnumerator DownloadData()
    {
        WWW www = null;
        Hashtable header = new Hashtable();
        header.Add("User-Agent", "ZALVAVIK");
        Dictionary<string, string> send = new Dictionary<string, string>();
        send.Add("User-Agent", "ZALVAVIK");
        try
        {
            // With no post data, WWW sends a GET, and the dictionary supplies the request headers.
            www = new WWW(URL, null, send);
        }
        catch (System.SystemException exception)
        {
            // If the constructor throws, www stays null, the yield below is skipped, and only the
            // flag is cleared.
            Debug.Log(exception);
            info.text = "An error has occured";
        }
        if (www != null)
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                ParseData(www.text);
                www.Dispose();
                www = null;
                // Selecting view A here is what first builds the friends list and draws a
                // leaderboard after a download.
                SortNow(buttonA.gameObject);
            }
            else
            {
                info.text = "An error has occured";
                info.enabled = true;
                www.Dispose();
                www = null;
            }
        }
        isDownloading = false;
    }

    /// <summary>
    /// Replaces fullList with the entries in data. Each newline-separated line is split on tabs and
    /// must yield more than four non-empty fields, in order: id, a field kept in trash, name, a
    /// field kept in trash, and score. Example: fields 42, x, Ann, y, 1500 give id 42, name Ann and
    /// score 1500. Empty fields are dropped by RemoveEmptyEntries, so a blank column shifts later
    /// fields left. Lines with fewer fields are skipped.
    /// </summary>
    void ParseData(string data)
    {
        mData = data;
        fullList.Clear();
        string[] lines =
            mData.Split(new char[]
                {
                    '\n'
                }, System.StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0, imax = lines.Length; i < imax; i++)
        {
            string line = lines[i];

            string[] parts = line.Split(new char[]
                {
                     '\t'
                }, System.StringSplitOptions.RemoveEmptyEntries);

            if (parts.Length > 4)
            {
                Leaderboard newData = new Leaderboard();
                newData.id = parts[0];
                newData.trash = parts[1];
                newData.name = parts[2];
                newData.trash = parts[3];

                // A score that fails to parse becomes 0, which view B then leaves out.
                int.TryParse(parts[4], out newData.score);
                fullList.Add(newData);
            }
        }
    }

    /// <summary>
    /// Draws the view for the given button from the lists SortNow built. It neither sorts nor
    /// filters, and any other object shows nothing.
    /// </summary>
    void Show(GameObject go)
    {
        if (go == buttonA.gameObject)
        {
            mSortAll.SetActive(false);
            mSortFriends.SetActive(true);
            mSortTop.SetActive(false);
            if (friendsList.size > 0)
            {
                // The row array is sized to friendsList when first created, and the draw loop
                // below indexes it by friendsList.size.
                if (mFriendsChildrem == null)
                {
                    mFriendsChildrem = new UiScoreRow[friendsList.size];
                    for (int i = 0; i < friendsList.size; i++)
                    {
                        GameObject o = NGUITools.AddChild(mSortFriends, prefab);
                        mFriendsChildrem[i] = o.GetComponent<UiScoreRow>();
                        mFriendsChildrem[i].BackGround.gameObject.AddComponent<UIDragScrollView>();
                        mFriendsChildrem[i].name = (i + 1).ToString();
                    }
                    mGridFriends.Reposition();
                }
                for (int i = 0; i < friendsList.size; i++)
                {
                    UiScoreRow row = mFriendsChildrem[i];
                    bool enable = i < friendsList.size;
                    if (enable)
                    {
                        Leaderboard player = friendsList[i];
                        row.nameLable.text = player.name;
                        // This shows the rank SortNow stored, the entry's position in the whole
                        // leaderboard, not its position among friends.
                        row.rankLable.text = player.rank.ToString();
                        row.scoreLable.text = player.score.ToString("N0", nfi);
                        if (!string.IsNullOrEmpty(curUserData.id))
                        {
                            row.nameLable.color = player.id == curUserData.id ? highlightColor : normalColor;
                            row.rankLable.color = player.id == curUserData.id ? highlightColor : normalColor;
                            row.scoreLable.color = player.id == curUserData.id ? highlightColor : normalColor;
                        }
                    }
                    else
                    {
                        row.BackGround.color = normalColor;
                    }
                    row.nameLable.enabled = enable;
                    row.rankLable.enabled = enable;
                    row.scoreLable.enabled = enable;
                }
                mGridTop.Reposition();
                info.enabled = false;
            }
            else
            {
                info.text = "Currently no friends high scores";
                info.enabled = true;
            }
        }
        else if (go == buttonB.gameObject)
        {
            mSortAll.SetActive(true);
            mSortFriends.SetActive(false);
            mSortTop.SetActive(false);
            if (mChildren == null)
            {
                mChildren = new UiScoreRow[7];//because only 7 are shown because 3 < player < length - 3
                for (int i = 0; i < 7; i++)
                {
                    GameObject o = NGUITools.AddChild(mSortAll, prefab);
                    mChildren[i] = o.GetComponent<UiScoreRow>();
                    mChildren[i].name = (i + 1).ToString();
                }
                mGrid.Reposition();
            }
            // If the current user's id is not found, the window centers on the last entry.
            int playerIndex = curPlayerList.size == 0 ? 0 : curPlayerList.size - 1;
            for (int i = 0; i < curPlayerList.size; i++)
            {
                Leaderboard player = curPlayerList[i];
                if (!string.IsNullOrEmpty(curUserData.id) && player.id == curUserData.id)
                {
                    playerIndex = i;
                    break;
                }
            }
            // The window holds the player's row plus three above and three below. Example:
            // playerIndex 10 gives indices 7 to 13.
            int pMin = playerIndex - 3;
            int pMax = playerIndex + 4;
            // Near the ends the window slides instead of shrinking. With 5 entries and playerIndex
            // 4, 1 to 8 shifts to -2 to 5 and then to 0 to 7, so the last two rows are hidden.
            while (pMax > curPlayerList.size)
            {
                pMax--;
                pMin--;
            }
            while (pMin < 0)
            {
                pMin++;
                pMax++;
            }
            for (int i = pMin; i < pMax; i++)
            {
                UiScoreRow row = mChildren[i - pMin];
                bool enable = i < curPlayerList.size;
                if (enable)
                {
                    Leaderboard player = curPlayerList[i];
                    row.nameLable.text = player.name;
                    // The rank here is the position among non-zero scores plus one, which can
                    // differ from the stored rank.
                    row.rankLable.text = (i + 1).ToString();
                    row.scoreLable.text = player.score.ToString("N0", nfi);
                    if (!string.IsNullOrEmpty(curUserData.id))
                    {
                        row.nameLable.color = player.id == curUserData.id ? highlightColor : normalColor;
                        row.rankLable.color = player.id == curUserData.id ? highlightColor : normalColor;
                        row.scoreLable.color = player.id == curUserData.id ? highlightColor : normalColor;
                    }
                }
                else
                {
                    // Rows past the end of the list keep the normal background and have their
                    // labels hidden.
                    row.BackGround.color = normalColor;
                }
                row.nameLable.enabled = enable;
                row.rankLable.enabled = enable;
                row.scoreLable.enabled = enable;
            }
            mGrid.Reposition();
            info.enabled = false;
        }
        else if (go == buttonC.gameObject)
        {
            mSortAll.SetActive(false);
            mSortFriends.SetActive(false);
            mSortTop.SetActive(true);
            if (mTopChildren == null)
            {
                mTopChildren = new UiScoreRow[10];
                for (int i = 0; i < 10; i++)
                {
                    GameObject o = NGUITools.AddChild(mSortTop, prefab);
                    mTopChildren[i] = o.GetComponent<UiScoreRow>();
                    mTopChildren[i].BackGround.gameObject.AddComponent<UIDragScrollView>();
                    mTopChildren[i].name = (i + 1).ToString();
                }
                mGridTop.Reposition();
            }
            // Always ten rows. Entries past the end of fullList leave their rows hidden, and ranks
            // are positions 1 to 10.
            for (int i = 0; i < 10; i++)
            {
                UiScoreRow row = mTopChildren[i];
                bool enable = i < fullList.size;
                if (enable)
                {
                    Leaderboard player = fullList[i];
                    row.nameLable.text = player.name;
                    row.rankLable.text = (i + 1).ToString();
                    row.scoreLable.text = player.score.ToString("N0", nfi);
                    if (!string.IsNullOrEmpty(curUserData.id))
                    {
                        row.nameLable.color = player.id == curUserData.id ? highlightColor : normalColor;
                        row.rankLable.color = player.id == curUserData.id ? highlightColor : normalColor;
                        row.scoreLable.color = player.id == curUserData.id ? highlightColor : normalColor;
                    }
                }
                else
                {
                    row.BackGround.color = normalColor;
                }
                row.nameLable.enabled = enable;
                row.rankLable.enabled = enable;
                row.scoreLable.enabled = enable;
            }
            mGridTop.Reposition();
            info.enabled = false;
        }
    }

    /// <summary>
    /// Handles every tab click as well as the end of a download. It rebuilds the chosen view's
    /// list, marks its tab, then calls Show.
    /// </summary>
    void SortNow(GameObject go)
    {
        // With no entries, only the No Data message is shown; the sprites and views are left as
        // they were.
        if (fullList.size == 0)
        {
            info.text = "No Data";
            info.enabled = true;
            return;
        }
        // Ranks are rewritten from fullList order on every call, so they always match the
        // download's line order.
        for (int i = 0; i < fullList.size; i++)
        {
            fullList[i].rank = i + 1;
        }
        curPlayerList.Clear();
        if (go == buttonA.gameObject)
        {
            // The friends list is built only when Facebook friends exist and the list is still
            // empty, so later changes to fbFriends are ignored.
            bool hasFBData = fbFriends.size > 0;
            bool hasFriendsList = friendsList.size > 0;
            if (hasFBData && !hasFriendsList)
            {
                // The current user's own entry is added first. Then each friend's entry is added
                // in fbFriends order, and an id that appears more than once in fullList adds every
                // match.
                for (int i = 0; i < fullList.size; i++)
                {
                    if (fullList[i].id == curUserData.id)
                    {
                        friendsList.Add(fullList[i]);
                    }
                }
                for (int i = 0; i < fbFriends.size; i++)
                {
                    for (int j = 0; j < fullList.size; j++)
                    {
                        if (fbFriends[i].id == fullList[j].id)
                        {
                            Leaderboard player = fullList[j];
                            // Leaderboard is a class, so this renames the same object held in
                            // fullList, and the Facebook name also appears in views B and C.
                            player.name = fbFriends[i].name;
                            friendsList.Add(fullList[j]);
                        }
                    }
                }
            }
        }
        else if (go == buttonB.gameObject)
        {
            for (int i = 0; i < fullList.size; i++)
            {
                Leaderboard player = fullList[i];
                // Zero scores, including ones that failed to parse, are left out of view B.
                if (player.score != 0)
                    curPlayerList.Add(player);
            }
        }
        else if (go == buttonC.gameObject)
        {
        }
        // A UIToggle on the clicked button, when present, is switched on to mark the chosen tab.
        UIToggle t = go.GetComponent<UIToggle>();
        if (t != null) t.value = true;
        buttonA.isEnabled = true;
        buttonB.isEnabled = true;
        buttonC.isEnabled = true;
        // Exactly one of the three tab sprites shows as pressed, matching the view about to be
        // drawn.
        if (go == buttonA.gameObject)
        {
            buttonA_Sprite.spriteName = spritePressed;
            buttonB_Sprite.spriteName = spriteNotPressed;
            buttonC_Sprite.spriteName = spriteNotPressed;
        }
        else if (go == buttonB.gameObject)
        {
            buttonB_Sprite.spriteName = spritePressed;
            buttonA_Sprite.spriteName = spriteNotPressed;
            buttonC_Sprite.spriteName = spriteNotPressed;
        }
        else if (go == buttonC.gameObject)
        {
            buttonC_Sprite.spriteName = spritePressed;
            buttonB_Sprite.spriteName = spriteNotPressed;
            buttonA_Sprite.spriteName = spriteNotPressed;
        }
        Show(go);
    }

    /// <summary>
    /// Clears fbFriends and requests the friend list from the Facebook plugin. The callback appends
    /// every returned friend and drops the result on an error or a null result.
    /// </summary>
    private void GetFriends()
    {
        fbFriends.Clear();
        Facebook.instance.getFriends((error, result) =>
        {
            if (error != null)
            {
                return;
            }
            else if (result == null)
            {
                return;
            }
            for (int i = 0; i < result.data.Count; i++)
            {
                fbFriends.Add(result.data[i]);
            }
        });
    }
}
