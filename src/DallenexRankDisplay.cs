/*
 * Shows the player's rank of the chosen kind in a text mesh. Start first checks a cache shared by
 * all instances and keyed by rank kind. On a miss it starts an animated dots placeholder and sends
 * the matching rank request. Each request's callback stops the dots, then shows the rank and
 * caches it, or shows "--" on failure. The friends kinds need a Facebook login and a Facebook id
 * on the local user; without them "--" is shown at once.
 */
using UnityEngine;
using System.Collections;
using ZenroRa;
using System.Collections.Generic;

[RequireComponent(typeof(tk2dTextMesh))]
public class DallenexRankDisplay : MonoBehaviour {

	/// <summary>
	/// Looks up the component on every access; RequireComponent ensures it is present.
	/// </summary>
	public tk2dTextMesh textMesh {
		get {
			return gameObject.GetComponent<tk2dTextMesh>();
		}
	}

	/// <summary>
	/// Lifetime given to each cached entry when it is stored.
	/// </summary>
	private const double CACHE_TTL = 200.0;
	public RankType rankType;
	/// <summary>
	/// Static, so every display of the same rank kind shares one entry, and a rank fetched by one
	/// display is reused by the next display that starts.
	/// </summary>
	private static TTLCollection<DefaultedPlayerPrefInt> cache = new TTLCollection<DefaultedPlayerPrefInt>(true);
	/// <summary>
	/// Callbacks can arrive after the component is disabled; they check this first and then leave
	/// the text alone.
	/// </summary>
	private bool isAlive = true;

	void OnEnable() {
		isAlive = true;
	}

	void OnDisable() {
		isAlive = false;
	}

	void Start() {
		// Keyed by the enum name, for example "Progress"; a null result sends the code down the
		// request path.
		TTLData<DefaultedPlayerPrefInt> cachedData = cache.Get(this.rankType.ToString());
		if(cachedData != null) {
			this.textMesh.text = cachedData.data.current.ThousandSeparate();
			textMesh.Commit();
		} else {
			// Started by name so the callbacks can stop it with StopCoroutine of the same string.
			// The dots run until a response arrives.
			StartCoroutine("UpdateText");
			if(rankType == RankType.Progress) {
				// Sends the local user's experience value so the rank is computed against it.
				DallenexClientAPI.instance.HandleRequest<ProgressRankRequest, ProgressRankRequestResult>(
					new ProgressRankRequest(DallenexClientAPI.instance.userManager.localUser.progress.exp),
					delegate(ProgressRankRequest request, ProgressRankRequestResult result, RequestState state) {
						if(!isAlive) {
							return;
						}
						StopCoroutine("UpdateText");
						// A rank of 0 is handled like a failed request and shown as "--".
						if(state.result == RequestState.Result.SUCCESS && result.rank != 0) {
							textMesh.text = result.rank.ThousandSeparate();
							// The key joins a prefix and the enum name, for example
							// "cachedRankDataProgress".
							DefaultedPlayerPrefInt dppi = new DefaultedPlayerPrefInt("cachedRankData" + this.rankType.ToString(), result.rank);
							dppi.current = result.rank;
							cache.Set(this.rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dppi, CACHE_TTL));
						} else {
							textMesh.text = "--";
						}
						textMesh.Commit();
					}
				);
			} else if(rankType == RankType.ProgressFriends && FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(DallenexClientAPI.instance.userManager.localUser.facebookID)) {
				// Collects the ids of every known Facebook friend. An empty list is still sent.
				List<string> friends = new List<string>();
				foreach(FacebookWrapper.Friend friend in FacebookWrapper.friends) {
					friends.Add(friend.id);
				}
				DallenexClientAPI.instance.HandleRequest<FacebookProgressRankRequest, FacebookProgressRankRequestResult>(
					new FacebookProgressRankRequest(friends, DallenexClientAPI.instance.userManager.localUser.progress.exp),
					delegate(FacebookProgressRankRequest request, FacebookProgressRankRequestResult result, RequestState state) {
						if(!isAlive) {
							return;
						}
						StopCoroutine("UpdateText");
						if(state.result == RequestState.Result.SUCCESS && result.rank != 0) {
							textMesh.text = result.rank.ThousandSeparate();
							DefaultedPlayerPrefInt dppi = new DefaultedPlayerPrefInt("cachedRankData" + this.rankType.ToString(), result.rank);
							dppi.current = result.rank;
							cache.Set(this.rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dppi, CACHE_TTL));
						} else {
							textMesh.text = "--";
						}
						textMesh.Commit();
					}
				);
			} else if(rankType == RankType.LeaderBoard) {
				DallenexClientAPI.instance.HandleRequest<LeaderboardRankRequest, LeaderboardRankRequestResult>(
					new LeaderboardRankRequest(),
					delegate(LeaderboardRankRequest request, LeaderboardRankRequestResult result, RequestState state) {
						if(!isAlive) {
							return;
						}
						StopCoroutine("UpdateText");
						if(state.result == RequestState.Result.SUCCESS && result.rank != 0) {
							textMesh.text = result.rank.ThousandSeparate();
							DefaultedPlayerPrefInt dppi = new DefaultedPlayerPrefInt("cachedRankData" + this.rankType.ToString(), result.rank);
							dppi.current = result.rank;
							cache.Set(this.rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dppi, CACHE_TTL));
						} else {
							textMesh.text = "--";
						}
						textMesh.Commit();
					}
				);
			} else if(rankType == RankType.LeaderBoardFriends && FacebookWrapper.IsLoggedIn() && !string.IsNullOrEmpty(DallenexClientAPI.instance.userManager.localUser.facebookID)) {
				// Same friend id collection as the ProgressFriends branch, sent without an
				// experience value.
				List<string> friends = new List<string>();
				foreach(FacebookWrapper.Friend friend in FacebookWrapper.friends) {
					friends.Add(friend.id);
				}
				DallenexClientAPI.instance.HandleRequest<FacebookLeaderboardRankRequest, FacebookLeaderboardRankRequestResult>(
					new FacebookLeaderboardRankRequest(friends),
					delegate(FacebookLeaderboardRankRequest request, FacebookLeaderboardRankRequestResult result, RequestState state) {
						if(!isAlive) {
							return;
						}
						StopCoroutine("UpdateText");
						if(state.result == RequestState.Result.SUCCESS && result.rank != 0) {
							textMesh.text = result.rank.ThousandSeparate();
							DefaultedPlayerPrefInt dppi = new DefaultedPlayerPrefInt("cachedRankData" + this.rankType.ToString(), result.rank);
							dppi.current = result.rank;
							cache.Set(this.rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dppi, CACHE_TTL));
						} else {
							textMesh.text = "--";
						}
						textMesh.Commit();
					}
				);
			} else {
				// Reached when a friends kind lacks a Facebook login or id, so no request is sent
				// and the dots are stopped at once.
				StopCoroutine("UpdateText");
				textMesh.text = "--";
				textMesh.Commit();
			}
		}
	}

	/// <summary>
	/// Cycles the text once a second. A length of 1 becomes "..", 2 becomes "...", and anything
	/// else resets to ".". Runs until stopped.
	/// </summary>
	IEnumerator UpdateText() {
		textMesh.text = ".";
		textMesh.Commit();
		while(true) {
			yield return new WaitForSeconds(1f);
			textMesh.text = textMesh.text.Length == 1 ? ".." : (textMesh.text.Length == 2 ? "..." : ".");
			textMesh.Commit();
		}
	}

	/// <summary>
	/// Applies the same steps as the inline Progress callback: ignore the response while disabled,
	/// stop the dots, then show and cache a nonzero rank or show "--".
	/// </summary>
	void requestComplete(ProgressRankRequest request, ProgressRankRequestResult result, RequestState state) {
		if(!isAlive) {
			return;
		}
		StopCoroutine("UpdateText");
		if(state.result == RequestState.Result.SUCCESS && result.rank != 0) {
			textMesh.text = result.rank.ThousandSeparate();
			DefaultedPlayerPrefInt dppi = new DefaultedPlayerPrefInt("cachedRankData" + this.rankType.ToString(), result.rank);
			dppi.current = result.rank;
			cache.Set(this.rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dppi, CACHE_TTL));
		} else {
			textMesh.text = "--";
		}
		textMesh.Commit();
	}

	/// <summary>
	/// Same handling as the other overloads, for the Facebook progress response.
	/// </summary>
	void requestComplete(FacebookProgressRankRequest request, FacebookProgressRankRequestResult result, RequestState state) {
		if(!isAlive) {
			return;
		}
		StopCoroutine("UpdateText");
		if(state.result == RequestState.Result.SUCCESS && result.rank != 0) {
			textMesh.text = result.rank.ThousandSeparate();
			DefaultedPlayerPrefInt dppi = new DefaultedPlayerPrefInt("cachedRankData" + this.rankType.ToString(), result.rank);
			dppi.current = result.rank;
			cache.Set(this.rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dppi, CACHE_TTL));
		} else {
			textMesh.text = "--";
		}
		textMesh.Commit();
	}

	/// <summary>
	/// Same handling as the other overloads, for the leaderboard response.
	/// </summary>
	void requestComplete(LeaderboardRankRequest request, LeaderboardRankRequestResult result, RequestState state) {
		if(!isAlive) {
			return;
		}
		StopCoroutine("UpdateText");
		if(state.result == RequestState.Result.SUCCESS && result.rank != 0) {
			textMesh.text = result.rank.ThousandSeparate();
			DefaultedPlayerPrefInt dppi = new DefaultedPlayerPrefInt("cachedRankData" + this.rankType.ToString(), result.rank);
			dppi.current = result.rank;
			cache.Set(this.rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dppi, CACHE_TTL));
		} else {
			textMesh.text = "--";
		}
		textMesh.Commit();
	}

	/// <summary>
	/// Same handling as the other overloads, for the Facebook leaderboard response.
	/// </summary>
	void requestComplete(FacebookLeaderboardRankRequest request, FacebookLeaderboardRankRequestResult result, RequestState state) {
		if(!isAlive) {
			return;
		}
		StopCoroutine("UpdateText");
		if(state.result == RequestState.Result.SUCCESS && result.rank != 0) {
			textMesh.text = result.rank.ThousandSeparate();
			DefaultedPlayerPrefInt dppi = new DefaultedPlayerPrefInt("cachedRankData" + this.rankType.ToString(), result.rank);
			dppi.current = result.rank;
			cache.Set(this.rankType.ToString(), new TTLData<DefaultedPlayerPrefInt>(dppi, CACHE_TTL));
		} else {
			textMesh.text = "--";
		}
		textMesh.Commit();
	}

	/// <summary>
	/// Chooses which request Start sends and names the cache entry.
	/// </summary>
	public enum RankType {
		Progress,
		ProgressFriends,
		LeaderBoard,
		LeaderBoardFriends
	}
}
