/*
 * Shows the local user's name, rank icon, level, progress bar and the experience still needed, all
 * read once in Start and not refreshed afterwards.
 */
using ZenroRa;
using UnityEngine;

public class DallenexUserProgressView : MonoBehaviour
{
    public tk2dTextMesh username;
    public tk2dTextMesh currentLevel;
    public tk2dTextMesh expProgress;

    public GeekSprite rankIcon;

    public ProgressBar levelProgressBar;

    private void Start()
    {
        RefreshProgress();
    }

    private void RefreshProgress()
    {
        // The name is written only when logged in, but the level, icon and experience are read
        // from the local user either way.
        if (DallenexClientAPI.instance.isLoggedIn)
        {
            username.text = DallenexClientAPI.instance.userManager.localUser.GetPresentableName();
            username.Commit();
        }

        Progress.ProgressGain gain = DallenexClientAPI.instance.userManager.localUser.progress.GetLevel();

        rankIcon.SwapSprite(DallenexOverlay.instance.extension.GetSpriteForRank(DallenexClientAPI.instance.userManager.localUser));

        currentLevel.text = "Level " + gain.level;
        currentLevel.Commit();

        levelProgressBar.percent = gain.progressToNextLevel;

        expProgress.text = "need " + gain.expToNextLevel + " xp ";
        expProgress.Commit();
    }
}
