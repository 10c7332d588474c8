/*
 * Fits this camera's viewport to a region of parentCamera's view, given by two offsets from that
 * camera or by two anchor transforms. It runs in the editor as well as in play. Each LateUpdate
 * refreshes the offsets from the anchors and converts the region's bottom-left and top-right
 * corners to a viewport rect. It then scales orthographicSize to match, and optionally centres
 * this camera on the region at the parent's depth.
 */
using System.Linq;
using UnityEngine;
     
[RequireComponent (typeof (Camera))]
[ExecuteInEditMode]
public class NormalisedViewCamera : MonoBehaviour
{
    public Camera parentCamera;
    public Vector3 topLeft, bottomRight;
    public Transform topLeftAnchor, bottomRightAnchor;

    /// <summary>
    /// Each corner is an offset turned into the parent camera's orientation and added to its
    /// position; tr and bl take x from one stored corner and y and z from the other.
    /// </summary>
    public Vector3 tl
    {
        get { return parentCamera.transform.position + parentCamera.transform.TransformDirection(topLeft); }
    }
    public Vector3 tr
    {
        get { return parentCamera.transform.position + parentCamera.transform.TransformDirection(new Vector3(bottomRight.x, topLeft.y, topLeft.z)); }
    }
    public Vector3 br
    {
        get { return parentCamera.transform.position + parentCamera.transform.TransformDirection(bottomRight); }
    }
    public Vector3 bl
    {
        get { return parentCamera.transform.position + parentCamera.transform.TransformDirection(new Vector3(topLeft.x, bottomRight.y, bottomRight.z)); }
    }
    Rect bounds = new Rect(0f, 0f, 1f, 1f);
    public bool lockPosition = true;
    
    
    /// <summary>
    /// LateUpdate runs after all Update calls, so anchors moved during Update in the same frame are
    /// already in place here.
    /// </summary>
    void LateUpdate()
    {
        //updates the points from transform referances. 
        //allows you to pass a world space point to parent camera, 
        //and will use this to create a viewport which covers the world space points. 
        if (topLeftAnchor != null)
        {
            topLeft = topLeftAnchor.position - parentCamera.transform.position;
        }
        if (bottomRightAnchor != null)
        {
            bottomRight = bottomRightAnchor.position - parentCamera.transform.position;
        }

        //make sure we haven't rotated out of our normalised space
        if (lockPosition)
        {
            transform.localPosition = Vector3.zero;
            transform.localScale = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }

        // Example: bl at viewport (0.25, 0.25) and tr at (0.75, 0.75) give a rect of x 0.25, y
        // 0.25, width 0.5, height 0.5.
        bounds.x = parentCamera.WorldToViewportPoint(bl).x;
        bounds.y = parentCamera.WorldToViewportPoint(bl).y;
        bounds.width = parentCamera.WorldToViewportPoint(tr).x - bounds.x;
        bounds.height = parentCamera.WorldToViewportPoint(tr).y - bounds.y;
        camera.rect = bounds;
        // Scaling by the rect's height fraction keeps world units per pixel equal to the parent's;
        // a parent size of 5 with a height of 0.5 gives 2.5.
        camera.orthographicSize = parentCamera.orthographicSize * camera.rect.height;
        if (lockPosition)
        {
            // Subtracting position minus the midpoint of tl and br sets the position to that
            // midpoint.
            transform.position -= transform.position - (tl + (br - tl) * 0.5f);
            transform.position = new Vector3(transform.position.x, transform.position.y, parentCamera.transform.position.z);
        }
    }
    

    void OnDrawGizmosSelected()
    {
        // Selecting the object in the editor overwrites the stored z of both offsets with 1 before
        // the outline is drawn.
        topLeft = new Vector3(topLeft.x, topLeft.y, 1);
        bottomRight = new Vector3(bottomRight.x, bottomRight.y, 1);

        Gizmos.DrawWireSphere(tl, 0.1f);
        Gizmos.DrawWireSphere(br, 0.1f);
        
        Gizmos.DrawLine(tl, tr);
        Gizmos.DrawLine(tr, br);
        Gizmos.DrawLine(br, bl);
        Gizmos.DrawLine(bl, tl);
    }
}
