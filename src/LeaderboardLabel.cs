/*
 * Fills one leaderboard row from a Score with the rank icon, the thousand-separated rank and
 * score, and the display name.
 */
using ZenroRa;
using UnityEngine;

public class LeaderboardLabel : MonoBehaviour
{
    public tk2dTextMesh rankText;
    public tk2dTextMesh usernameText;
    public tk2dTextMesh scoreText;
    public tk2dTextMesh facebookNameText;

    public GeekSprite rankIcon;

    public string facebookID;

    public void SetDetails(Score score)
    {
        rankIcon.SwapSprite(DallenexOverlay.instance.extension.GetSpriteForRank(score.user));

        rankText.text = score.rank.ThousandSeparate();
        rankText.Commit();

        usernameText.text = score.user.GetPresentableName();
        usernameText.Commit();

        scoreText.text = score.score.ThousandSeparate();
        scoreText.Commit();

        // The Facebook name mesh may be unassigned; when it is present, a user without a Facebook
        // name gets a single space.
        if (facebookNameText != null)
        {
            facebookNameText.text = score.user.GetFacebookName() != null ? score.user.GetFacebookName() : " ";
            facebookNameText.Commit();
        }
    }
}
