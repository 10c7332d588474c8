/*
 * On start, sizes the top-left background bar by the topTimesBgBarLength setting, hiding both bar
 * pieces when it is 0, and shows topTimesBgBarText in the text mesh.
 */
using UnityEngine;

public class TopTextBarTitle : MonoBehaviour {

    public GeekSprite topLeftBgBar;
    public GeekSprite topLeftBgBarRightSide;
    public tk2dTextMesh textMesh;

    private DefaultInt topTimesBgBarLength = new DefaultInt { name = "topTimesBgBarLength" };
    private DefaultString topTimesBgBarText = new DefaultString { name = "topTimesBgBarText", defaultedValue = "" };

    void Start()
    {
        if (topTimesBgBarLength == 0)
        {
            topLeftBgBar.meshRenderer.enabled = false;
            topLeftBgBarRightSide.meshRenderer.enabled = false;
        }
        else
        {
            // Only the left bar is retiled; the right-side piece is left as is.
            topLeftBgBar.config.tilesX = topTimesBgBarLength;
            topLeftBgBar.RegenerateMesh();
        }
        textMesh.text = topTimesBgBarText;
        textMesh.Commit();
    }

}
