/*
 * Groups scene Transforms in pairs, one cTar_ and one cPos_ for each camera view, such as front
 * nose, looking back or the jumps. It has no logic of its own, so whatever reads these fields
 * decides how each pair is used.
 */
using UnityEngine;

public class TransformPositionsForCamera : MonoBehaviour {

public Transform cTar_CloseCamFarTarget;
public Transform cPos_CloseCamFarTarget;

public Transform cTar_ExtraCloseCamFarTarget;
public Transform cPos_ExtraCloseCamFarTarget; 

public  Transform cTar_FrontNose;
public Transform cPos_FrontNose;

public Transform cTar_LookingBack;
public Transform cPos_LookingBack;

public Transform cTar_LookingDown;
public Transform cPos_LookingDown;

public Transform cTar_Normal;
public Transform cPos_Normal;

public Transform cTar_Big_Jump;
public Transform cPos_Big_Jump;

public Transform cTar_Extreme_Jump;
public Transform cPos_Extreme_Jump;


public Transform cTar_Cam_Far_Wide;
public Transform cPos_Cam_Far_Wide;

/// <summary>
/// A separate pair, apart from the fixed views.
/// </summary>
public Transform  lerpingCamTransform;
public Transform  lerpingCamTarget;

}
