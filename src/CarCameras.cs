/*
 * Drives a car's in-car camera between preset viewpoints. OnCarPlaced must run first: it parents
 * the camera under the car and finds the object that holds the preset transforms. SetCameraState
 * then picks a camera spot and a look-at spot for the requested CameraSetup. LateUpdate tweens
 * this camera and lerpingCamTarget to those spots, with a duration shortened by car speed, then
 * aims at the target and adds random shake above 50 mph. Crash and race-finish events both detach
 * the camera through StopFollowingCar; a crash also sets it drifting under physics and tweens time
 * scale toward zero.
 */
using UnityEngine;
using System.Collections;

//script used for controlling the cameras inside a car/track scene.
//also used for cameras for other cars when racing ai (hence check for car is defined / checking if follow is true)
public class CarCameras : MonoBehaviour
{
    /// <summary>
    /// When true, LateUpdate starts the tweens and aims at lerpingCamTarget. SetCameraState sets
    /// it, and STATIC_CAMERA and StopFollowingCar clear it.
    /// </summary>
    public bool follow;

    /// <summary>
    /// Set only by StopFollowingCar, after a crash or a finish. While true, SetCameraState no
    /// longer changes the viewpoint.
    /// </summary>
    bool carFailed = false;

    public Transform cam; //menu/track scene camera
    public Transform target; //not used

    public Transform oldTarget; //not used

    public Transform lerpingCamTransform; //the reference to the camera lerper
    public Transform lerpingCamTarget; //the reference to the targetlerper

    public Transform leavingCamTransform; //the spot from which the camera is currently lerping from
    public Transform goingToCamTransform; //the spot to which the camera is currently lerping to

    public Transform leavingCamTarget; //the spot the target is currently lerping from
    public Transform goingToCamTarget; //the spot the target is currently lerping to

    private float cameraTime = 0; //the time spent lerping between the camera positions
    public bool cameraShake; //if the camera should shake
    public bool cameraShakeB; //if camera shake B should be used (shakes constantly when turned on)
    private float shakeValue = 0; //how much the camera should shake (modified by car speed)
    public float shakeModifier = 1; //the value modifier - useful for different camera distance setups to get the desired effect per mode
    private Vector3 shakeAmount;
    private Vector3 shakeApplied; //the local offset the last shaking frame added, taken off again before the next one


    /// <summary>
    /// Set by SetCameraState when the requested setup differs from the current one. LateUpdate
    /// starts the tweens only while it is true.
    /// </summary>
    private bool changedThisFrame;
    /// <summary>
    /// Base tween duration in seconds taken from the last SetCameraState call that changed the
    /// setup. LateUpdate scales it down by speed.
    /// </summary>
    private float speedOfCameraChange;
    private float cameraEasedValue;



    GameObject camParent;
    float camParentZPos;

    Vector3 camParentPosToMoveTo;

    float[] recentSpeeds;


    public float tempFloat = 1; //dont use this - basically useless

    /// <summary>
    /// Speed band in mph over which the tween duration shrinks. Below it the base duration is used,
    /// and above it half of the base.
    /// </summary>
    public float minMphEffectingCamMovement = 70;
    public float maxMphEffectingCamMovement = 140;

    /// <summary>
    /// Found by OnCarPlaced. SetCameraState reads its TransformPositionsForCamera component the
    /// first time carScriptReferences has none.
    /// </summary>
    public GameObject transformPositionsForCamera_Go;
	
	CameraSetup currentCameraSetup;
	
	public CarScriptReferences carScriptReferences;

    public CarPositioning carPositioning;


    /// <summary>
    /// Looked up through the window manager on every access. Detached cameras are parented to this
    /// window.
    /// </summary>
    public TrackWindow trackWindow { get { return WindowManager.defaultManager.getWindowOfType<TrackWindow>(); } }



    /// <summary>
    /// Subscriptions are paired with OnDisable; Timer.instance must exist whenever this component
    /// is enabled or disabled.
    /// </summary>
    void OnEnable()
    {
        DeathTrigger.carFailed += OnCarFailed;
        Timer.instance.raceFinished += OnCarCrossedFinishLine;
    }

    void OnDisable()
    {
        DeathTrigger.carFailed -= OnCarFailed;
        Timer.instance.raceFinished -= OnCarCrossedFinishLine;
    }

    /// <summary>
    /// Detaches the camera, then gives it a gravity-free Rigidbody pushed along three times the
    /// car's velocity, with drag 0.3 so it drifts to a stop.
    /// </summary>
    void OnCarFailed(Vector3 velocity)
    {
        StopFollowingCar();

        // Aaaand crumble!
        Rigidbody rb = gameObject.AddComponent<Rigidbody>();
        rb.useGravity = false;
        rb.AddForce(velocity * 3f);
        rb.drag = 0.3f;
        // Tweens a value from 1 to near zero over 6 seconds of real time, ignoring time scale so
        // the slowdown is not itself slowed. Each step is passed to UpdateTimeSlowDown.
        iTween.ValueTo(gameObject, iTween.Hash("name", "carCrashedTimeTween", "from", 1f, "to", 0.00000069f, "time", 6f, "onupdate", "UpdateTimeSlowDown", "ignoretimescale", true, "easetype", "easeOutCubic"));
    }

    /// <summary>
    /// Both arguments are ignored. A finish detaches the camera like a crash, but without physics
    /// or time slowdown.
    /// </summary>
    void OnCarCrossedFinishLine(float time, bool gotToFinishLine)
    {
        StopFollowingCar();
    }

    /// <summary>
    /// Cancels the two named tweens that LateUpdate starts, so they stop moving the camera and
    /// target. It also sets carFailed, which locks out further view changes.
    /// </summary>
    void StopFollowingCar()
    {
        follow = false;
        iTween.StopByName(gameObject, "camMove1");
        iTween.StopByName(lerpingCamTarget.gameObject, "camMove2");

        carFailed = true;

        // The world position is saved and restored around the re-parent, so the camera stays where
        // it was on screen.
        Vector3 pos = transform.position;
        transform.parent = trackWindow.transform;
        transform.position = pos;
    }

    /// <summary>
    /// Forwards each value of the crash tween to TimeJH.SetTimeScale.
    /// </summary>
    void UpdateTimeSlowDown(float speedOfTime)
    {
        TimeJH.SetTimeScale(.03f, speedOfTime, false);
    }

    /// <summary>
    /// If the car has a Camera Parent, the camera becomes its child. The offset (-4, 7, -20) is
    /// local to whichever parent the camera then has.
    /// </summary>
    public void OnCarPlaced(GameObject car)
    {
        if (car.transform.FindChild("Camera + CamPositions/Camera Parent"))
        {
            transform.parent = car.transform.FindChild("Camera + CamPositions/Camera Parent").transform;
        }
        transform.localPosition = new Vector3(-4, 7, -20);

        // FindChild returns null for a missing path, so a car without this hierarchy throws here.
        // The positions object is then moved out from under Camera Parent to sit directly under
        // Camera + CamPositions.
        transformPositionsForCamera_Go = car.transform.FindChild("Camera + CamPositions/Camera Parent/MainCameraInTrackScene/TransformPositionsForCamera").gameObject;
        transformPositionsForCamera_Go.transform.parent = car.transform.FindChild("Camera + CamPositions").transform;
    }

    /// <summary>
    /// The first call that finds carScriptReferences without positions only caches them and changes
    /// no view. A later call performs the switch.
    /// </summary>
    public void SetCameraState(CameraSetup cameraSetup,float speed)
    {   
		cameraTime = 0;
		
		if (carScriptReferences != null)
		{
			if (carScriptReferences.transformPositionsForCamera == null)
			{
				carScriptReferences.transformPositionsForCamera = transformPositionsForCamera_Go.GetComponent<TransformPositionsForCamera>();
			}
			else
			{
                // Falls back to finding the scene camera by name when none is assigned.
                if (!cam)
				    cam = GameObject.Find("MainCameraInTrackScene").transform;
				if (carScriptReferences.transformPositionsForCamera.cPos_Normal != null && !carFailed)
				{
					changedThisFrame = false;
					if (currentCameraSetup != cameraSetup)
					{
						changedThisFrame = true;
						speedOfCameraChange = speed;
					}
					
					currentCameraSetup = cameraSetup;
					
					lerpingCamTransform = carScriptReferences.transformPositionsForCamera.lerpingCamTransform;
					// The leaving transforms refer to the same objects as the lerping ones, not to
					// copies of their positions.
					leavingCamTransform = lerpingCamTransform;

					lerpingCamTarget = carScriptReferences.transformPositionsForCamera.lerpingCamTarget;
					leavingCamTarget = lerpingCamTarget;

					follow = true;
					
					// Front-nose spots are the default, so any setup not matched below uses them.
					goingToCamTransform = carScriptReferences.transformPositionsForCamera.cPos_FrontNose;
					goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_FrontNose;

				 
					
					if (cameraSetup == CameraSetup.FRONT_NOSE)
					{
						goingToCamTransform = carScriptReferences.transformPositionsForCamera.cPos_FrontNose;
						goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_FrontNose;
					}
					else if (cameraSetup == CameraSetup.NORMAL)
					{
						goingToCamTransform = carScriptReferences.transformPositionsForCamera.cPos_Normal;
						goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_Normal;
					}
					else if (cameraSetup == CameraSetup.CLOSE_CAM_FAR_TARGET)
					{
						goingToCamTransform = carScriptReferences.transformPositionsForCamera.cPos_CloseCamFarTarget;
						goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_CloseCamFarTarget;
					}
					else if (cameraSetup == CameraSetup.EXTRA_CLOSE_CAM_FAR_TARGET)
					{
						goingToCamTransform = carScriptReferences.transformPositionsForCamera.cPos_ExtraCloseCamFarTarget;
						goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_ExtraCloseCamFarTarget;
					}
					else if (cameraSetup == CameraSetup.LOOKING_BACK)
					{
						goingToCamTransform = carScriptReferences.transformPositionsForCamera.cPos_LookingBack;
						goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_LookingBack;
					}
					else if (cameraSetup == CameraSetup.LOOKING_DOWN)
					{
						goingToCamTransform = carScriptReferences.transformPositionsForCamera.cPos_LookingDown;
						goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_LookingDown;
					}
					else if (cameraSetup == CameraSetup.STATIC_CAMERA)
					{
						// The static camera stops following and detaches cam. Only the target is
						// chosen, so goingToCamTransform keeps the front-nose default.
						follow = false;
						cam.transform.parent = trackWindow.transform;
						goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_Normal;
					}
                    else if (cameraSetup == CameraSetup.BIG_JUMP)
                    {
                        goingToCamTransform = carScriptReferences.transformPositionsForCamera.cPos_Big_Jump;
                        goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_Big_Jump;
					}
                    else if (cameraSetup == CameraSetup.EXTREME_JUMP)
                    {
                        goingToCamTransform = carScriptReferences.transformPositionsForCamera.cPos_Extreme_Jump;
                        goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_Extreme_Jump;
					}
                    else if (cameraSetup == CameraSetup.CAM_FAR_OUT_LOOKING_WIDE)
                    {
                        goingToCamTransform = carScriptReferences.transformPositionsForCamera.cPos_Cam_Far_Wide;
                        goingToCamTarget = carScriptReferences.transformPositionsForCamera.cTar_Cam_Far_Wide;
					}
				}
			}
		}
	}

    /// <summary>
    /// Coroutine that moves this transform from startPos to endPos over the given seconds with
    /// SmoothStep easing. SmoothStep clamps t, so the last step, where t slightly exceeds 1, lands
    /// exactly on endPos. For example, 2 seconds at 60 fps takes about 120 frames.
    /// </summary>
    IEnumerator SmoothMove(Vector3 startPos, Vector3 endPos, float seconds)
    {
        float t = 0f;
        while (t <= 1)
        {
            t += Time.deltaTime / seconds;
            transform.position = Vector3.Lerp(startPos, endPos, Mathf.SmoothStep(0f, 1f, t));
            yield return null;
        }

    }
	 
	/// <summary>
	/// Stores an eased value handed in by a tween callback.
	/// </summary>
	void UpdateEasedCameraValue(float easedValue)
	{
		cameraEasedValue = easedValue;
	}

    /// <summary>
    /// Runs after the Update calls, so it works from the car's position for this frame.
    /// carScriptReferences is dereferenced without a null check.
    /// </summary>
    void LateUpdate()
    {

        if (lerpingCamTransform != null && carScriptReferences.transformPositionsForCamera)
        {
            if (carScriptReferences.transformPositionsForCamera.cPos_Normal != null)
            {
                if (follow)
                {
                    if (changedThisFrame)
                    {
                        float newTime = 1;

                        // A negative mph matches none of the ranges and falls to the else branch,
                        // giving a fixed duration of 1 second.
                        if ((carScriptReferences.car.mphOfCar >= 0) && (carScriptReferences.car.mphOfCar < minMphEffectingCamMovement))
                        {
                            newTime = speedOfCameraChange;
                        }
                        else if ((carScriptReferences.car.mphOfCar >= minMphEffectingCamMovement) && (carScriptReferences.car.mphOfCar <= maxMphEffectingCamMovement))
                        {
                            // The speed above the minimum is divided by the minimum, not by the
                            // band width. With defaults 70/140, a base of 2 s and 105 mph gives
                            // 35/70 × 0.5 = 0.25, so 2 × 0.75 = 1.5 s. At 140 mph it gives 1 s,
                            // matching the above-max branch.
                            newTime = speedOfCameraChange * (1 - ((carScriptReferences.car.mphOfCar - minMphEffectingCamMovement) / minMphEffectingCamMovement * .5f));
                        }
                        else if (carScriptReferences.car.mphOfCar > maxMphEffectingCamMovement)
                        {
                            newTime = speedOfCameraChange * .5f;
                        }
                        else
                        {
                            newTime = 1;
                        }

                        // Both tweens use local positions and the same duration and easing, so
                        // camera and target arrive together. Their names let StopFollowingCar
                        // cancel them.
                        iTween.MoveTo(gameObject, iTween.Hash("name", "camMove1", "position", goingToCamTransform.localPosition, "time", newTime, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
                        iTween.MoveTo(lerpingCamTarget.gameObject, iTween.Hash("name", "camMove2", "position", goingToCamTarget.localPosition, "time", newTime, "islocal", true, "easetype", iTween.EaseType.easeInOutQuad));
                    } //end if (changedThisFrame)

                } //end follow
            }//if (carScriptReferences.transformPositionsForCamera.cPos_Normal != null)

            // Without constant shake B, the camera is aimed here. With shake it is aimed again
            // after the offset is added.
            if ((!cameraShakeB) && (follow)) //account for converting to third person by turning off cameraShakeB when we are done
            {
                transform.LookAt(lerpingCamTarget);
            }
            if ((cameraShake == true) || (cameraShakeB == true))
            {
                if (carScriptReferences.car != null)
                {
                    transform.localPosition = transform.localPosition - shakeApplied;
                    shakeAmount = Vector3.zero;
                    if (carScriptReferences.car.mphOfCar >= 50)
                    {
                        // Shake grows linearly above 50 mph. For example, 100 mph with modifier 1
                        // gives (100 − 50) × 0.002 = 0.1, so each axis gets a random offset in
                        // [−0.1, 0.1].
                        shakeValue = ((carScriptReferences.car.mphOfCar - 50) * 0.002f) * shakeModifier;
                        float shakeValueX = UnityEngine.Random.Range(shakeValue, -shakeValue);
                        float shakeValueY = UnityEngine.Random.Range(shakeValue, -shakeValue);
                        shakeAmount = new Vector3(shakeValueX, shakeValueY, 0);
                        if (shakeAmount.x > (shakeValue * 10))
                        {
                            print("+x");
                            shakeAmount = new Vector3((shakeValue * 10) - shakeValue, shakeAmount.y, 0);
                        }
                        if (shakeAmount.x < -(shakeValue * 10))
                        {
                            print("-x");
                            shakeAmount = new Vector3(-(shakeValue * 10) + shakeValue, shakeAmount.y, 0);
                        }

                        if (shakeAmount.y > (shakeValue * 10))
                        {
                            print("+y");
                            shakeAmount = new Vector3(shakeAmount.x, (shakeValue * 10) - shakeValue, 0);
                        }
                        if (shakeAmount.y < -(shakeValue * 10))
                        {
                            print("-y");
                            shakeAmount = new Vector3(shakeAmount.x, -(shakeValue * 10) + shakeValue, 0);
                        }
                    }//if (carScriptReferences.car.mphOfCar >= 50)
                    // The offset is added to the world position in every shaking frame, the last
                    // frame's having been taken off, so the camera shakes about its spot.
                    Vector3 unshaken = transform.localPosition;
                    transform.position = transform.position + shakeAmount;
                    shakeApplied = transform.localPosition - unshaken;
                } //if (carScriptReferences.car != null)

                // Re-aiming after the offset keeps the look direction on the target, so the shake
                // moves the view position only.
                if (follow)
                {
                    transform.LookAt(lerpingCamTarget);
                }
            }//if ((cameraShake == true) || (cameraShakeB == true))
        }//if (lerpingCamTransform != null)
    }//eof LateUpdate

	
	
	/// <summary>
	/// Returns the eased amount, not offset by start. For start 10, end 0 and value 5, it gives 10
	/// × sin(0.5 × π/2) ≈ 7.07.
	/// </summary>
	static public float EaseOutSine (float start, float end, float value){
		return (start - end) * Mathf.Sin( value / (start - end) * (Mathf.PI * .5f));
	}
	
	/// <summary>
	/// Cosine ease from start to start + distance. For start 0, distance 10, it gives 5 at half the
	/// duration and 10 at the end. Elapsed time beyond the duration is clamped, so the result never
	/// passes the end value.
	/// </summary>
	static public float EaseInOutSine (float start, float distance, float elapsedTime, float duration){
		if(elapsedTime > duration)
			elapsedTime = duration;
		return -distance/2 * (Mathf.Cos(Mathf.PI*elapsedTime/duration) - 1) + start;
	}
	
	
} //eof CarCameras
