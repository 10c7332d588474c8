/*
 * After the camera renders, its image is copied to the destination through s_BoostMaterial, with
 * the source bound as _MainText and blackLevel passed as _Alpha.
 */
using UnityEngine;

public class CameraFade : MonoBehaviour
{
    public Material s_BoostMaterial; //assign in inspector, intermediate luma shader material
    public float blackLevel = 0.15f;

    private void OnRenderImage(RenderTexture source, RenderTexture dest)
    {
        s_BoostMaterial.SetTexture("_MainText", source);
        s_BoostMaterial.SetFloat("_Alpha", blackLevel);
        s_BoostMaterial.SetPass(0);
        Graphics.Blit(source, dest, s_BoostMaterial);
    }
}
