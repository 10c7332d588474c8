/*
 * Holds a Facebook friend together with a name mesh and a rank icon.
 */
using UnityEngine;

public class FacebookInviteLabel : MonoBehaviour
{
    public FacebookWrapper.Friend friend;

    public tk2dTextMesh username;

    public GeekSprite rankIcon;
}
