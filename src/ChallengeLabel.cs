/*
 * Fills one challenge row from a Ghost: the user's name, rank icon, the extension's prefix
 * followed by the thousand-separated rating, and the caller's reward text, committing each text
 * mesh after its text is set.
 */
using ZenroRa;
using UnityEngine;

public class ChallengeLabel : MonoBehaviour
{
    public tk2dTextMesh username;
    public tk2dTextMesh rank;
    public tk2dTextMesh reward;
    public tk2dTextMesh facebookName;

    public GeekSprite rankIcon;

    public Ghost ghost;

    public string facebookId;

    public void SetDetails(Ghost ghost, string rewardText)
    {
        this.ghost = ghost;

        username.text = ghost.user.GetPresentableName();
        username.Commit();

        rankIcon.SwapSprite(DallenexOverlay.instance.extension.GetSpriteForRank(ghost.user));

        rank.text = DallenexOverlay.instance.extension.GetChallengeLabelPrefix() + ghost.rating.ThousandSeparate();
        rank.Commit();

        reward.text = rewardText;
        reward.Commit();

        // The Facebook name mesh may be left unassigned; when it is present, a user with no
        // Facebook name gets a single space.
        if (facebookName != null)
        {
            facebookName.text = ghost.user.GetFacebookName() != null ? ghost.user.GetFacebookName() : " ";
            facebookName.Commit();
        }
    }
}
