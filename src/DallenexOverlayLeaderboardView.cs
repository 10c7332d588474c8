/*
 * Shows a paged global leaderboard. LoadPage clears the rows, shows loading text and calls
 * MakeRequest, which uses a cached result for the current page if one exists and otherwise asks
 * the server for that page. Load then builds the rows, updates the pagination and sizes the scroll
 * area. The isLoading flag blocks new page loads until Load runs, and the pagination control
 * drives LoadPage through its page change event.
 */
using UnityEngine;
using ZenroRa;
using System.Collections.Generic;

public class DallenexOverlayLeaderboardView : BaseDallenexView {

    public tk2dTextMesh loadingText;
    public GameObject scoreLabel;
    public ScrollArea scrollArea;

    public CameraInputHandler scrollInput;

    public PaginationDisplay pagination;

    // cache leadboards, so they dont keep spamming the server
    protected static TTLCollection<LeaderboardRequestResult> cache = new TTLCollection<LeaderboardRequestResult>(true);

    protected bool isLoading = false;

    protected List<GameObject> currentTabs = new List<GameObject>();

    public float itemSize = 0.25f;

    protected int PAGE_SIZE = 25;

    protected double CACHE_TTL = 10d;
    
	public override void Opened() {
        base.Opened();

        scoreLabel.SetActive(false);

        // show the first page
        LoadPage(1);
    }

	void OnEnable() {
        pagination.OnPageChanged += HandlePageChanged;
    }

    void OnDisable() {
        pagination.OnPageChanged -= HandlePageChanged;
    }

    void LoadPage(int page) {

        // Page changes that arrive while a load is pending are dropped, not queued.
        if(isLoading) {
            return;
        }

        isLoading = true;

        // destroy old leaderboards
        ClearAll();

        loadingText.gameObject.SetActive(true);
        loadingText.text = "Loading....";
        loadingText.Commit();

        pagination.SetPage(page);

        MakeRequest();
    }

    protected virtual void MakeRequest() {

        // now we check to see if the result is cached, and display that instead
        TTLData<LeaderboardRequestResult> cached = cache.Get(gameObject.name + (pagination.GetCurrentPage() - 1));

        if(cached != null) {
            Load(cached.data);
        } else {
            client.HandleRequest<LeaderboardRequest, LeaderboardRequestResult>(new LeaderboardRequest(pagination.GetCurrentPage() - 1, PAGE_SIZE), HandleLeaderboardRequest);   
        }
    }

	void Update() {

		scrollInput.transform.position = overlay.transform.position;
	}

    void HandlePageChanged(int page) {

        LoadPage(page);
    }

    void ClearAll() {
        for(int i = 0; i < currentTabs.Count; i++) {
            Destroy(currentTabs[i]);
        }

        currentTabs.Clear();
    }

    protected void Load(LeaderboardRequestResult result) {

        // destroy old leaderboards
        ClearAll();

        isLoading = false;

	    if(result.scores.Count == 0) {
		    loadingText.text = "No scores found";
		    loadingText.Commit();

	    } else {
            loadingText.gameObject.SetActive(false);
	    }

        // The page count rounds up, e.g. 60 total scores with a page size of 25 gives 3 pages.
        pagination.SetPage(result.page + 1, Mathf.CeilToInt((float)result.total / (float)PAGE_SIZE));
	
	    float y = scoreLabel.transform.localPosition.y;

	    for(int i = 0; i < result.scores.Count; i++) {
		
		    GameObject go = Instantiate(scoreLabel) as GameObject;
		    go.SetActive(true);
            go.transform.parent = scoreLabel.transform.parent;
            go.transform.localScale = new Vector3(1, 1, 1);
            go.transform.localPosition = new Vector3(scoreLabel.transform.localPosition.x, y, 0);
		
		    // make it bounce too
		    DMoveTween tween = go.AddComponent<DMoveTween>();
		    
		    tween.easing = DTween.Easing.EASEOUTSINE;
		    // Rows bounce in from 10 units below, each starting 0.1 later than the one above.
		    tween.delay = (i*0.1f);
		    tween.moveFromRelative(new Vector3(0, -10, 0));
		
		    // update details
		    LeaderboardLabel label = go.GetComponent<LeaderboardLabel>();
		    label.SetDetails(result.scores[i]);

            // Rank, name and score texts are rewritten after SetDetails, using thousand separators
            // and the presentable name.
            label.rankText.text = result.scores[i].rank.ThousandSeparate();
            label.rankText.Commit();

	        label.usernameText.text = result.scores[i].user.GetPresentableName();
	        label.usernameText.Commit();
		
            label.scoreText.text = result.scores[i].score.ThousandSeparate();
            label.scoreText.Commit();
		
		    y -= itemSize;

            currentTabs.Add(go);
	    }

        scrollArea.contentExtents.height = Mathf.Max(scrollArea.boundExtents.height, (Mathf.Abs(y) + 0.1f));
        scrollArea.contentExtents.y = -scrollArea.contentExtents.height;
        scrollArea.ScrollToTop ();
    }

    protected virtual void HandleLeaderboardRequest(LeaderboardRequest request, LeaderboardRequestResult result, ZenroRa.RequestState state) {
        
        // ignore request we are not alive
        if(!isAlive) {
            return;
        }

        // Only successful results are cached, each with the CACHE_TTL value; failures are still
        // passed to Load.
        if(state.result == ZenroRa.RequestState.Result.SUCCESS)
            cache.Set(gameObject.name + result.page, new TTLData<LeaderboardRequestResult>(result, CACHE_TTL));

        Load(result);
    }
}
