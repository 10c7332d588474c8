/*
 * Keeps a UI rig laid out for the current screen size. On Awake each child marked with
 * InterfaceAlignment is reparented under one shared anchor per alignment; each anchor is created
 * on first use and placed at a corner, edge midpoint or centre of a rectangle measured in world
 * units at one tenth of the pixel size. When the screen size changes, Update recentres the
 * orthographic camera on that rectangle, moves every existing anchor and, if enabled, scales them
 * by a factor taken against the original dimensions. If more than one UICamera-tagged object
 * exists at Awake, the one holding the assigned camera is destroyed and another is used.
 */
using UnityEngine;


/// <summary>
/// Selects the anchor an element attaches to; NONE has no case in AddInterfaceGameObject, so
/// elements marked with it stay where they are.
/// </summary>
public enum ScaleAlignment
	{
		NONE,
		TOP_LEFT,
		TOP_CENTER,
		TOP_RIGHT,
		RIGHT_CENTER,
		BOTTOM_RIGHT,
		BOTTOM_CENTER,
		BOTTOM_LEFT,
		LEFT_CENTER,
		CENTER
	}
public class ScaleInterface : MonoBehaviour {

    public Camera cam;
    /// <summary>
    /// Reference size in pixels; layout uses one tenth of it in world units, so 480 x 320 gives a
    /// 48 x 32 unit rectangle.
    /// </summary>
    public Dimensions dimensions = new Dimensions(480, 320);
    public bool moveCam = true;
    public bool scaleChildren;
    private Dimensions originalDimensions;

    // alignment holders
    private Transform topLeft;
    /// <summary>
    /// Each anchor field stays null until the first element with that alignment arrives, and only
    /// PositionAnchor assigns it.
    /// </summary>
    private Transform topRight;
    private Transform bottomLeft;
    private Transform bottomRight;
    private Transform centerLoc;
    private Transform leftCenter;
    private Transform rightCenter;
    private Transform topCenter;
    private Transform bottomCenter;

    /// <summary>
    /// Both start at zero, so the first Update after an anchor exists always triggers a layout.
    /// </summary>
    private float lastWidth;
    private float lastHeight;
    /// <summary>
    /// Update does nothing while this is zero.
    /// </summary>
    private int anchorCount;


    private void Awake()
    {
        // store orig values;
        originalDimensions = new Dimensions(dimensions.width, dimensions.height);
        // The array is collected before any reparenting, so moving elements under new anchors does
        // not change which ones are processed.
        InterfaceAlignment[] targs = GetComponentsInChildren<InterfaceAlignment>();
        foreach (InterfaceAlignment ia in targs)
        {
            AddInterfaceGameObject(ia.transform, ia.scaleAlignment);
        }
        // check for double cams
        GameObject[] camObjs = GameObject.FindGameObjectsWithTag("UICamera");
        for (int i = 0; i < camObjs.Length; i++)
        {
        }

        // With two or more UI cameras, the object carrying the assigned camera is destroyed and
        // the last other one found becomes cam.
        if (camObjs.Length >= 2)
        {
            Camera cornerCam = null;
            for (int i = 0; i < camObjs.Length; i++)
            {
                if (camObjs[i].GetComponent<Camera>() == cam)
                {
                    Destroy(camObjs[i]);
                }
                else
                {
                    cornerCam = camObjs[i].GetComponent<Camera>();
                }
            }
            cam = cornerCam;
        }
    }
    /// <summary>
    /// Routes an element to the anchor field for its alignment; a null field is handled by
    /// ParentToAnchor creating the anchor.
    /// </summary>
    public virtual void AddInterfaceGameObject(Transform targTransform, ScaleAlignment scaleAlignment)
    {
        switch (scaleAlignment)
        {
            case ScaleAlignment.TOP_LEFT:
                ParentToAnchor(targTransform, scaleAlignment, topLeft);
                break;
            case ScaleAlignment.TOP_CENTER:
                ParentToAnchor(targTransform, scaleAlignment, topCenter);
                break;
            case ScaleAlignment.TOP_RIGHT:
                ParentToAnchor(targTransform, scaleAlignment, topRight);
                break;
            case ScaleAlignment.RIGHT_CENTER:
                ParentToAnchor(targTransform, scaleAlignment, rightCenter);
                break;
            case ScaleAlignment.BOTTOM_RIGHT:
                ParentToAnchor(targTransform, scaleAlignment, bottomRight);
                break;
            case ScaleAlignment.BOTTOM_CENTER:
                ParentToAnchor(targTransform, scaleAlignment, bottomCenter);
                break;
            case ScaleAlignment.BOTTOM_LEFT:
                ParentToAnchor(targTransform, scaleAlignment, bottomLeft);
                break;
            case ScaleAlignment.LEFT_CENTER:
                ParentToAnchor(targTransform, scaleAlignment, leftCenter);
                break;
            case ScaleAlignment.CENTER:
                ParentToAnchor(targTransform, scaleAlignment, centerLoc);
                break;
        }

    }
    /// <summary>
    /// The anchor parameter is a copy of the field, so assigning to it here does not set the field;
    /// PositionAnchor does, which is why later elements with the same alignment reuse that anchor.
    /// </summary>
    protected void ParentToAnchor(Transform targTransform, ScaleAlignment scaleAlignment, Transform anchor)
    {
        if(anchor == null)
        {
            GameObject go = new GameObject("UI_"+scaleAlignment);
            anchor = go.transform;
            go.transform.parent = transform;
            PositionAnchor(go.transform, scaleAlignment); 
            anchorCount++;
        }
        targTransform.parent = anchor;
        // The element keeps its world x and y offset from the anchor as its local offset, and its
        // own local z.
        targTransform.localPosition = new Vector3(targTransform.position.x-anchor.position.x, targTransform.position.y - anchor.position.y, targTransform.localPosition.z);
    }
    /// <summary>
    /// Places a new anchor and records it in its field; an override must also record it, or each
    /// element gets a fresh anchor. With 480 x 320, TOP_RIGHT lands at (48, 0) and BOTTOM_CENTER at
    /// (24, -32).
    /// </summary>
    protected virtual void PositionAnchor(Transform anchor, ScaleAlignment scaleAlignment)
    {
        switch (scaleAlignment)
        {
            case ScaleAlignment.TOP_LEFT:
                anchor.localPosition = new Vector3(0, 0);
                topLeft = anchor;
                break;
            case ScaleAlignment.TOP_CENTER:
                anchor.localPosition = new Vector3(dimensions.width / 20f, 0);
                topCenter = anchor;
                break;
            case ScaleAlignment.TOP_RIGHT:
                anchor.localPosition = new Vector3(dimensions.width / 10f, 0);
                topRight = anchor;
                break;
            case ScaleAlignment.RIGHT_CENTER:
                anchor.localPosition = new Vector3(dimensions.width / 10f, -dimensions.height / 20f);
                rightCenter = anchor;
                break;
            case ScaleAlignment.BOTTOM_RIGHT:
                anchor.localPosition = new Vector3(dimensions.width / 10f, -dimensions.height / 10f);
                bottomRight = anchor;
                break;
            case ScaleAlignment.BOTTOM_CENTER:
                anchor.localPosition = new Vector3(dimensions.width / 20f, -dimensions.height / 10f);
                bottomCenter = anchor;
                break;
            case ScaleAlignment.BOTTOM_LEFT:
                anchor.localPosition = new Vector3(0, -dimensions.height / 10f);
                bottomLeft = anchor;
                break;
            case ScaleAlignment.LEFT_CENTER:
                anchor.localPosition = new Vector3(0, -dimensions.height / 20f);
                leftCenter = anchor;
                break;
            case ScaleAlignment.CENTER:
                anchor.localPosition = new Vector3(dimensions.width / 20f, -dimensions.height / 20f);
                centerLoc = anchor;
                break;
        }  
    }

    /// <summary>
    /// The layout is recomputed only on frames where the pixel size differs from the last one
    /// applied.
    /// </summary>
    private void Update()
    {
        float nextWidth= Screen.width;
        float nextHeight = Screen.height;
        if (anchorCount>0)
        {
            if (lastHeight != nextHeight || lastWidth != nextWidth)
            {   
                lastHeight = nextHeight; lastWidth = nextWidth;
                UpdateProportions(nextWidth, nextHeight);
            }
        }
    }
    /// <summary>
    /// Lays out for the configured dimensions instead of the screen and makes them the reference,
    /// so the scale factor comes out as 1.
    /// </summary>
    public void EditorUpdate()
    {
        originalDimensions = dimensions;
        if (cam != null)
            Debug.Log("---cam:" + cam);
        UpdateProportions(dimensions.width, dimensions.height);
    }
    /// <summary>
    /// Scale is the mean of the width and height ratios, divided by the aspect change inverted to
    /// be at least 1, so any aspect change only shrinks it. With 480 x 320 as reference and a 640 x
    /// 320 screen: ratios 1.333 and 1, mean 1.167; aspect 2 against 1.5 gives 0.75, inverted to
    /// 1.333; result 0.875. A 960 x 640 screen keeps the aspect and gives 2.
    /// </summary>
    private void UpdateProportions(float w, float h)
    {
        float origAspectRatio = ((float)originalDimensions.width / (float)originalDimensions.height);
        // get change ratios
        float widthF = w / originalDimensions.width;
        float heightF = h / originalDimensions.height;
        float scaleF = (widthF + heightF) / 2;
        float aspectRatio = w / h;
        float diffFactor = origAspectRatio / aspectRatio;
        if (diffFactor < 1)
        {
            diffFactor = 1 / diffFactor;

        }
        scaleF /= diffFactor; 
        if (moveCam)
        {
            // Centres the camera on the rectangle from (0, 0) to (w/10, -h/10).
            cam.transform.localPosition = new Vector3(w / 20, -h / 20, cam.transform.localPosition.z);
        }
        // Orthographic size is half the visible height, so h/20 shows exactly the h/10 units the
        // anchors span.
        cam.orthographicSize = h / 20;
        UpdateHolders(w, h, scaleF, widthF, heightF);
    }
    /// <summary>
    /// Repeats the PositionAnchor layout at the new size for each anchor that exists, then, only
    /// when scaleChildren is set, gives them all the same uniform scale.
    /// </summary>
    protected virtual void UpdateHolders(float w, float h, float scaleF, float wFactor, float hFactor)
    {

        if (topLeft != null)
        {
            topLeft.localPosition = new Vector3(0, 0);
        }
        if (topCenter != null)
        {
            topCenter.localPosition = new Vector3(w / 20, 0);
        }
        if (topRight != null)
        {
            topRight.localPosition = new Vector3(w / 10, 0);
        }
        if (rightCenter != null)
        {
            rightCenter.localPosition = new Vector3(w / 10, -h / 20);
        }
        if (bottomRight != null)
        {
            bottomRight.localPosition = new Vector3(w / 10, -h / 10);
        }
        if (bottomCenter != null)
        {
            bottomCenter.localPosition = new Vector3(w / 20, -h / 10);
        }
        if (bottomLeft != null)
        {
            bottomLeft.localPosition = new Vector3(0, -h / 10);
        }
        if (leftCenter != null)
        {
            leftCenter.localPosition = new Vector3(0, -h / 20);
        }
        if (centerLoc != null)
        {
            centerLoc.localPosition = new Vector3(w / 20, -h / 20);
        }
        Vector3 valToScale = Vector3.one;
        if (scaleChildren == true)
        {
            Vector3 scaleVal = valToScale * scaleF;
            if (topLeft != null)
            {
                topLeft.localScale = scaleVal;
            }
            if (topCenter != null)
            {
                topCenter.localScale = scaleVal;
            }
            if (topRight != null)
            {
                topRight.localScale = scaleVal;
            }
            if (rightCenter != null)
            {
                rightCenter.localScale = scaleVal;
            }
            if (bottomRight != null)
            {
                bottomRight.localScale = scaleVal;
            }
            if (bottomCenter != null)
            {
                bottomCenter.localScale = scaleVal;
            }
            if (bottomLeft != null)
            {
                bottomLeft.localScale = scaleVal;
            }
            if (leftCenter != null)
            {
                leftCenter.localScale = scaleVal;
            }
            if (centerLoc != null)
            {
                centerLoc.localScale = scaleVal;
            }
        }
    }
    /// <summary>
    /// Draws the reference rectangle in the scene view at one tenth of the dimensions, as deep as
    /// the far clip plane and shifted forward by half of it, so it spans from the camera to the far
    /// plane; width / 10 is integer division, so 485 gives 48.
    /// </summary>
    void OnDrawGizmos()
    {
        if (!cam) return;
        int width = dimensions.width;
        int height = dimensions.height;

        Vector3 size = new Vector3(width / 10, height / 10, cam.farClipPlane);

        Vector3 camPos = cam.transform.position;

        Gizmos.color = new Color(0.3f, 0.1f, 0.1f, 1);
        Gizmos.DrawWireCube(new Vector3(camPos.x, camPos.y, camPos.z + 0.5f * cam.farClipPlane), size);
    }
}
