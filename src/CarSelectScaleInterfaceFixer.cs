/*
 * At start, when setScrollArea is set, places the scroll area's bottom-right bounds anchor at the
 * camera's bottom-right viewport corner (1,0).
 */
using UnityEngine;

public class CarSelectScaleInterfaceFixer : MonoBehaviour
{
    public new Camera camera;
    public bool setScrollArea;
    public ScrollArea scrollArea;

    void Start()
    {
        if(setScrollArea)
        {
            SetScrollArea();
        }
        
        
    }
    
	//--------------------------------------------------

	void SetScrollArea()
	{
		scrollArea.boundsAnchorBR.position = camera.ViewportToWorldPoint( new Vector3(1,0,0) );
    }
}
