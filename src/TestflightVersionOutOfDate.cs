/*
 * A persistent popup with an empty SetTexts hook whose OnClose restores TimeJH time scale to 1.
 */
using UnityEngine;

public class TestflightVersionOutOfDate : CorePopupCreator {
    protected override void Start() {
        base.Start();

        DontDestroyOnLoad(gameObject);
    }

    public void SetTexts(HelperPopupManager.HelperType helperType) {
    }

    public override void OnClose() {
		base.OnClose();

        TimeJH.SetTimeScale(1f);
    }
}
