/*
 * Draws an editor sphere of the set radius at this object's position. It is green for a start
 * point and red for an end point, so the markers can be told apart in the scene view.
 */
using UnityEngine;

public class DrawPositionerGizmos : MonoBehaviour 
{	
	public PositionerType positionerType;
	public enum PositionerType{StartPoint,EndPoint};
	
	public float radius;
	
	
	void OnDrawGizmos () 
	{
		Color colorToUse = new Color(1,1,1,1);
		
		if(positionerType == PositionerType.EndPoint)
		{
			colorToUse = new Color(1,0,0,1);
		}
		else if(positionerType == PositionerType.StartPoint)
		{
			colorToUse = new Color(0,1,0,1);
		}
		
		Gizmos.color = colorToUse;
		Gizmos.DrawSphere(transform.position, radius);
	}
}
