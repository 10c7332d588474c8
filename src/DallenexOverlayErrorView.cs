/*
 * Panel that shows the message given to SetError.
 */
using UnityEngine;

public class DallenexOverlayErrorView : BaseDallenexView {
    public tk2dTextMesh errorText;

    public void SetError(string error) {
        errorText.text = error;
        errorText.Commit();
    }
}
