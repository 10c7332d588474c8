/*
 * Lists the player's Facebook friends as PvP rows, fifty to a page. A Facebook update first asks
 * which friend IDs belong to game accounts, then asks for the player's PvP list. The PvP handler
 * merges both results with the friend list into cache, and ShowPage builds rows from a slice of
 * cache. Releasing a row either posts an invite to the friend's wall or starts a match.
 */
using System.Collections.Generic;
using ZenroRa;
using UnityEngine;

public class DallenexOverlayPvPView : DallenexOverlayFacebookListView
{
    public const int ITEMS_PER_PAGE = 50;

    private List<FacebookConnectionsRequestResult.Connection> connections =
        new List<FacebookConnectionsRequestResult.Connection>();

    /// <summary>
    /// Row details for every friend in display order; rebuilt on each PvP result and sliced by
    /// ShowPage.
    /// </summary>
    private List<LabelDetails> cache = new List<LabelDetails>();
    public PaginationDisplay paginationDisplay;

    public GameObject connectButton;

    private class LabelDetails
    {
        public PvP pvp;
        public string rewardText;
        public User user;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Subscribed here and removed in OnDisable, so the handler is attached once for each
        // enabled period.
        paginationDisplay.OnPageChanged += HandlePageChanged;
    }

    private void HandlePageChanged(int page)
    {
        ShowPage(page);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        paginationDisplay.OnPageChanged -= HandlePageChanged;
    }

    protected override void HandleFacebookUpdated()
    {
        base.HandleFacebookUpdated();

        connectButton.SetActive(!facebookReady);
        paginationDisplay.gameObject.SetActive(facebookReady);

        // Resets pagination to a single page before any data arrives.
        paginationDisplay.SetPage(1, 1);

        if (!facebookReady)
        {
            loaderText = string.Empty;
            return;
        }

        ClearList();
        loaderText = "Loading..";

        // Connections are fetched first because HandlePvPRequest looks friends up in them, and the
        // PvP request is sent only from that callback.
        client.HandleRequest<FacebookConnectionsRequest, FacebookConnectionsRequestResult>(
            new FacebookConnectionsRequest(FacebookWrapper.facebookIDList), HandleFacebookConnectionsRequest);
    }

    private void HandleFacebookConnectionsRequest(FacebookConnectionsRequest request,
                                                  FacebookConnectionsRequestResult result, RequestState state)
    {
        // Returns early when isAlive is false, so a late reply neither touches the list nor sends
        // the second request.
        if (!isAlive)
        {
            return;
        }

        connections = result.connections;

        client.HandleRequest<PvPRequest, PvPRequestResult>(new PvPRequest(), HandlePvPRequest);
    }

    private void ShowPage(int page)
    {
        // Pages start at 1. With 120 cached rows, page 3 gives lookStart 100 and lookEnd min(120,
        // 150) = 120, which is 20 rows.
        int lookStart = (page - 1)*ITEMS_PER_PAGE;
        int lookEnd = lookStart + ITEMS_PER_PAGE;
        lookEnd = Mathf.Min(cache.Count, lookEnd);

        ClearList();
        for (int i = lookStart; i < lookEnd; i++)
        {
            LabelDetails details = cache[i];

            GameObject item = CreateAndAnimate();
            PvPLabel label = item.GetComponent<PvPLabel>();
            label.SetDetails(details.pvp, details.rewardText);
        }

        paginationDisplay.SetPage(page);
    }

    private void HandlePvPRequest(PvPRequest request, PvPRequestResult result, RequestState state)
    {
        if (!isAlive)
        {
            return;
        }

        cache.Clear();

        ClearList();

        // Each friend ID is taken once, and a repeated ID is skipped.
        for (int i = 0; i < FacebookWrapper.friends.Count; i++)
        {
            if (cache.Find(obj => obj.user.facebookID == FacebookWrapper.friends[i].id) != null)
            {
                continue;
            }

            var label = new LabelDetails();

            PvP pvp = result.pvpList.Find(obj => FacebookWrapper.friends[i].id == obj.theirGhost.user.facebookID);
            if (pvp != null)
            {
                label.pvp = pvp;
                label.rewardText = overlay.extension.PvPReward(pvp);
                label.user = pvp.theirGhost.user;

                // Reversing, adding and reversing again puts the row at the front. Friends with a
                // PvP or an account are prepended and the others appended, so friends A (PvP), B
                // (account) and C (none) end up ordered B, A, C.
                cache.Reverse();
                cache.Add(label);
                cache.Reverse();
            }
            else
            {
                FacebookConnectionsRequestResult.Connection connection =
                    connections.Find(obj => obj.facebookID == FacebookWrapper.friends[i].id);

                // A friend without a game account gets user id -1, which HandleInputAction treats
                // as an invite.
                var user = new User();
                user.id = connection == null ? -1 : connection.userID;
                user.facebookID = FacebookWrapper.friends[i].id;
                // A placeholder match with the local player as ghost_a and the friend as ghost_b,
                // so that PvPLabel can render it like a real match.
                var newpvp = new PvP();
                newpvp.ghost_a = new Ghost();
                newpvp.ghost_a.user = client.userManager.localUser;
                newpvp.ghost_b = new Ghost();
                newpvp.ghost_b.user = user;

                label.pvp = newpvp;
                label.rewardText = connection != null ? "Challenge" : "Invite";
                label.user = user;

                if (connection != null)
                {
                    cache.Reverse();
                    cache.Add(label);
                    cache.Reverse();
                }
                else
                {
                    cache.Add(label);
                }
            }
        }

        // The page count rounds up and is at least 1: 120 rows give ceil(2.4) = 3 pages, and an
        // empty cache gives 1.
        paginationDisplay.SetPage(1, Mathf.Max(1, Mathf.CeilToInt(cache.Count/(float)ITEMS_PER_PAGE)));

        ShowPage(1);

        loaderText = string.Empty;
    }

    protected override void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input)
    {
        base.HandleInputAction(element, action, input);

        if (action != InputElement.InputAction.UP)
        {
            return;
        }

        PvPLabel label = element.GetComponent<PvPLabel>();
        if (label == null)
        {
            return;
        }

        // A friend with user id -1 gets a wall post dialog, and every other released row calls
        // PlayPvP.
        if (label.pvp.theirGhost.user.id == -1)
        {
            FacebookWrapper.ShowWallPostDialog(label.pvp.theirGhost.user.facebookID,
                                               FacebookWrapper.settings.postToWallText);
            return;
        }

        if (label.pvp.theirGhost.id == -1)
        {
            overlay.extension.PlayPvP(label.pvp);
            return;
        }

        if (label.pvp.myGhost.id == -1)
        {
            overlay.extension.PlayPvP(label.pvp);
            return;
        }

        overlay.extension.PlayPvP(label.pvp);
    }
}
