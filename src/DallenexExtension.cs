/*
 * Base class a game subclasses to customise the client. Virtual members supply default intro
 * texts, an advert, a challenge rating and a rank sprite, while the ghost and PvP play, reward and
 * completion handlers must be implemented. The advert is read from the game settings definition,
 * and the rating and sprite come from the signed-in user's progress rank.
 */
using ZenroRa;
using UnityEngine;

public abstract class DallenexExtension : IGhostHandler
{	
	public virtual void 					OnLoginStateChanged(DallenexClientAPI.LoginChangeState state) {}
	public virtual string 					GetFacebookIntroText() { return "Find friends\nFriend leagues\nEarn bonus Coins+XP\nLeaderboards"; }
	public virtual string 					GetRegisterIntroText() { return "Register to save your progress and\nearn bonus coins in challenge mode"; }
	public virtual string 					GetWelcomeIntroText() { return "Login, register or\nplay as a guest"; }
	public virtual string					GetChallengeLabelPrefix() { return "Rating: "; }
	/// <summary>
	/// Players who are not logged in are rated 1.
	/// </summary>
	public virtual int 						GetWorldChallengeRating() { return DallenexClientAPI.instance.isLoggedIn ? DallenexClientAPI.instance.userManager.localUser.progress.rank : 1; }
	public virtual Advert					GetAdvert() { 
		
		Advert ad = new Advert();
		
		// Returns null when the settings hold no "dallenexAdvert" entry.
		if(GameSettings.instance.definition.data.Get<Advert>("dallenexAdvert", ref ad)) {
			
			return ad;
		}
		
		return null;
	}
	
	public virtual void 					AdvertClicked(Advert advert) {}
	public abstract void 					GhostComplete(Ghost ghost, bool didWin);
	public abstract string 					GhostReward(Ghost ghost);
	public abstract string					PvPReward(PvP pvp);
	public abstract void 					PlayGhost(Ghost ghost);
	public abstract void 					PlayPvP(PvP pvp);
	public abstract void 					PvPComplete(PvP pvp, bool didWin);
	public virtual bool						IsEnabled(out string reason) { reason = null; return true; }
	public virtual bool						AllowGuests() { return true; }
	public virtual bool						FacebookEnabled() { return true; }
	public virtual GeekSpriteReference 		GetSpriteForRank(User user) { //take care not to collide with actual sprite names

		// Rank is clamped to 1..10 and zero-padded to two digits, so rank 3 gives
		// "Dallenex_Rank_03_Large" and rank 12 gives "Dallenex_Rank_10_Large".
		int rank = Mathf.Clamp(user.progress.rank, 1, 10);
			
		return new
			GeekSpriteReference
			("DallenexGeekSprites",
		 	"Dallenex_Rank_"+(rank < 10 ? "0" : string.Empty)+
		 	rank+"_Large"); 
	}
}
