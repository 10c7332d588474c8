/*
 * Compares the camera's visible world area with a design area of defaultOrthographicSize times
 * ratioX by ratioY. Half of each shortfall goes into the static lostWorldUnits fields, which
 * RepositionNow uses to shift anchored ScreenRelativePosition objects. At play start, Awake
 * computes these values, and with scaleCamera on it also resizes the camera to the screen's
 * aspect. In the editor, Update recomputes them each frame without resizing the camera.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScreenRelativeCamera : MonoBehaviour
{
	public float ratioX = 3.0f; // pixel ratio of the screen(landscape assume)
	public float ratioY = 2.0f;
	public float defaultOrthographicSize = 6.666f; // camera's basic size
	public bool scaleCamera = true;
	public float _defaultWidth; // The camera poperties after editing
	public float _defaultHeight;
	public float newDirtyWidth;
	public float newDirtyHeight;
	public float newHeight;  // The camera poperties after screendim/ratio changes
	public float newWidth;
	/// <summary>
	/// Static and overwritten by each UpdateStats call, so with several of these cameras the last
	/// one to update sets the shift for every anchored object.
	/// </summary>
	public static float lostWorldUnitsWidth;
	public static float lostWorldUnitsHeight;
		
	
	/// <summary>
	/// Top anchors move down and left anchors move right by the lost amounts, bottom and right the
	/// opposite way, and CENTER is left alone. Each call adds the shift again, so a second call on
	/// the same object doubles it.
	/// </summary>
	public static void RepositionNow(ScreenRelativePosition target)
	{
		if(target.anchor == ScreenRelativePosition.Anchor.TOP_LEFT)
		{
			target.transform.position += new Vector3(lostWorldUnitsWidth,-lostWorldUnitsHeight,0);
		}
		else if(target.anchor == ScreenRelativePosition.Anchor.TOP_CENTER)
		{
			target.transform.position += new Vector3(0,-lostWorldUnitsHeight,0);
		}
		else if(target.anchor == ScreenRelativePosition.Anchor.TOP_RIGHT)
		{
			target.transform.position += new Vector3(-lostWorldUnitsWidth,-lostWorldUnitsHeight,0);
		}
		else if(target.anchor == ScreenRelativePosition.Anchor.RIGHT_CENTER)
		{
			target.transform.position += new Vector3(-lostWorldUnitsWidth,0,0);
		}
		else if(target.anchor == ScreenRelativePosition.Anchor.BOTTOM_RIGHT)
		{
			target.transform.position += new Vector3(-lostWorldUnitsWidth,lostWorldUnitsHeight,0);
		}
		else if(target.anchor == ScreenRelativePosition.Anchor.BOTTOM_CENTER)
		{
			target.transform.position += new Vector3(0,lostWorldUnitsHeight,0);
		}
		else if(target.anchor == ScreenRelativePosition.Anchor.BOTTOM_LEFT)
		{
			target.transform.position += new Vector3(lostWorldUnitsWidth,lostWorldUnitsHeight,0);
		}
		else if(target.anchor == ScreenRelativePosition.Anchor.LEFT_CENTER)
		{
			target.transform.position += new Vector3(lostWorldUnitsWidth,0,0);
		}
		else if(target.anchor == ScreenRelativePosition.Anchor.CENTER)
		{
		}
	}
	
	public void Awake() 
	{
		UpdateStats(Application.isPlaying);
		// If the visible width is more than 0.1 under the design width, scaling is forced on and
		// everything is recomputed with the camera resized.
		if( newWidth < _defaultWidth - 0.1f && Application.isPlaying)
		{
			scaleCamera = true;//  Compensate the screen ratio, withouth going wide!
			UpdateStats(Application.isPlaying);
		}
	}

	void Start () 
	{
	}

	public void Update () 
	{
		if(!Application.isPlaying)
		{
			UpdateStats(false);
		}
	}

	private void UpdateStats(bool runTime) 
	{
		// With the defaults of 6.666, 3 and 2, the design area is 19.998 by 13.332 world units.
		_defaultHeight = defaultOrthographicSize * ratioY;
		_defaultWidth = defaultOrthographicSize * ratioX;
		
		if(scaleCamera && runTime)
		{
			float designRatio = ratioX/ratioY; // convert width/height to float
			float screenRatio = camera.pixelWidth/camera.pixelHeight;
			float ratioPercent = screenRatio/designRatio;
			// The size is defaultOrthographicSize times (2 minus ratioPercent); for a 4:3 screen
			// against a 3:2 design, ratioPercent is about 0.889, giving about 7.407.
			camera.orthographicSize = defaultOrthographicSize + (defaultOrthographicSize-defaultOrthographicSize*ratioPercent);
		}
	
		newWidth = camera.orthographicSize * ((camera.pixelWidth/camera.pixelHeight)*ratioY);
		newHeight = newWidth * (1/ratioX)*2;
			
		// World units per pixel, so the next two lines give the visible area in world units; the
		// height is always twice orthographicSize.
		float horScale = (camera.orthographicSize*2)/camera.pixelHeight; // save a bit of calcualtion with the same value on both X*Y
		
		newDirtyWidth = horScale * camera.pixelWidth;
		newDirtyHeight = horScale * camera.pixelHeight;
		
		// A positive value means the design area extends past the visible edge by this much on
		// each side.
		lostWorldUnitsWidth = (_defaultWidth - newDirtyWidth) * 0.5f;
		lostWorldUnitsHeight = (_defaultHeight - newDirtyHeight) * 0.5f;
	}
	
	void OnDrawGizmos() // Debug values
	{
			Gizmos.color = new Color(1.0f,0.0f,0.0f,0.3f);
			Gizmos.DrawCube(transform.position,new Vector3(_defaultWidth,_defaultHeight,1));
			Gizmos.color = new Color(0.0f,1.0f,0.0f,0.3f);
			Gizmos.DrawCube(transform.position,new Vector3(newWidth,newHeight,1));
			Gizmos.color = new Color(0.0f,0.0f,1.0f,0.1f);
			Gizmos.DrawCube(transform.position,new Vector3(newDirtyWidth,newDirtyHeight,1));
	}
}
