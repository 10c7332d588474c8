/*
 * Popup that shows a title and stores a coin reward value, and hides itself as soon as a login
 * event arrives.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class DallenexPersuaderPopup : CorePopupCreator
{
    public tk2dTextMesh title;
    public tk2dTextMesh coinsReward;
    public bool comingFromTrackSelectSoShowPlayAsGuestButton;
    public int coinsToRewardFromDallenex;
    public DefaultString dallenexPersuaderText;

    protected override void Start()
    {
      base.Start();
      DontDestroyOnLoad(gameObject);
      // Start runs once, before the object's first frame. A title set through
      // SetDallenexPersuaderValues before then is overwritten by this default.
      title.text = (string)dallenexPersuaderText;
      title.Commit();
    }

    void OnEnable()
    {
        ZenroRa.DallenexClientAPI.OnUserLoginStateChange += HandleLoginStateChange;
    }
 
    void OnDisable()
    {
        ZenroRa.DallenexClientAPI.OnUserLoginStateChange -= HandleLoginStateChange;
    }

  public void SetDallenexPersuaderValues(int _coinsToRewardFromDallenex, string titleText)
  {
    // The reward amount is only stored; nothing here writes it to coinsReward.
    coinsToRewardFromDallenex = _coinsToRewardFromDallenex;
    title.text = titleText;
    title.Commit();
  }

    void HandleLoginStateChange(ZenroRa.DallenexClientAPI.LoginChangeState change, ZenroRa.User user)
    {
        if (change == ZenroRa.DallenexClientAPI.LoginChangeState.LOGGED_IN)
        {
            HidePopup();
        }
    }
}
