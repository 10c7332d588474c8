/*
 * Loading screen for the overlay: while active, the bar's percent grows by 0.3 per second of frame
 * time, and SetLoadingMessage replaces its label.
 */
using UnityEngine;

public class DallenexOverlayLoader : MonoBehaviour {
    public tk2dTextMesh loadingText;
    public ProgressBar progress;

    void HandleOptionalButtonInputAction(InputElement element, InputElement.InputAction action, IInput input) {
        if (action == InputElement.InputAction.UP) {
        }
    }

    void Update() {
        progress.percent += Time.deltaTime * 0.3f;
    }

    public void SetLoadingMessage(string text) {
        loadingText.text = text;
        loadingText.Commit();
    }
}
