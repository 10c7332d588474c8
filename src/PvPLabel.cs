/*
 * Renders one PvP row from the opponent's side, showing their name and icon and both players'
 * ratings, with the reward text supplied by the caller.
 */
using ZenroRa;
using UnityEngine;

public class PvPLabel : MonoBehaviour
{
    public tk2dTextMesh username;
    public tk2dTextMesh rank;
    public tk2dTextMesh facebookName;
    public tk2dTextMesh reward;

    public GeekSprite rankIcon;

    public PvP pvp;

    public void SetDetails(PvP pvp, string rewardText)
    {
        this.pvp = pvp;

        // Sides are picked by comparing ghost_a's user id with the local user's: if ghost_a is
        // local, them is ghost_b and you is ghost_a, and otherwise the reverse. A placeholder
        // match from the PvP view has the local player as ghost_a, so the friend is them.
        Ghost them = pvp.ghost_a.user.id == DallenexClientAPI.instance.userManager.localUser.id
                         ? pvp.ghost_b
                         : pvp.ghost_a;
        Ghost you = pvp.ghost_a.user.id != DallenexClientAPI.instance.userManager.localUser.id
                        ? pvp.ghost_b
                        : pvp.ghost_a;

        username.text = them.user.GetPresentableName();
        username.Commit();

        rankIcon.SwapSprite(DallenexOverlay.instance.extension.GetSpriteForRank(them.user));


        rank.text = "You: " + you.rating.ThousandSeparate() + " Them: " + them.rating.ThousandSeparate();
        rank.Commit();

        reward.text = rewardText;
        reward.Commit();

        if (facebookName != null)
        {
            facebookName.text = them.user.GetFacebookName() != null ? them.user.GetFacebookName() : " ";
            facebookName.Commit();
        }
    }
}
