/*
 * Keeps a left and right GeekSprite on the sides of this object's GeekSprite: on each center
 * regeneration, and once at Start, each assigned side is reparented under the center and moved so
 * corners meet.
 */
using UnityEngine;

[RequireComponent(typeof(GeekSprite))]
[ExecuteInEditMode]
public class GeekSprite3Slice : MonoBehaviour {

	GeekSprite centerSprite;
	
	public GeekSprite leftSprite;
	public GeekSprite rightSprite;
	
	public bool preserveZ;

	/// <summary>
	/// Awake runs before OnEnable, so the center is found before the handler subscribes.
	/// </summary>
	void Awake(){
		centerSprite = GetComponent<GeekSprite>();
	}

	void OnEnable(){
		centerSprite.OnSpriteRegenerated += HandleSpriteRegeneration;
	}

	void OnDisable(){
		centerSprite.OnSpriteRegenerated -= HandleSpriteRegeneration;
	}

	// Use this for initialization
	void Start () {
		HandleSpriteRegeneration();
	}

	void HandleSpriteRegeneration ()
	{
		QuadData centerQuadData = centerSprite.currentQuadData;
		float depth = 0;
		if(leftSprite != null){
			QuadData leftQuadData = leftSprite.currentQuadData;
			leftSprite.transform.parent = centerSprite.transform;
			depth = leftSprite.transform.localPosition.z;
			// The side's top-right lands on the center's top-left; e.g. center top-left (-1, 0.5)
			// and left top-right (0.5, 0.5) give local position (-1.5, 0).
			leftSprite.transform.localPosition = -leftQuadData.topRight.pos + centerQuadData.topLeft.pos;

			// With preserveZ the side keeps the local depth it had before this move.
			if(preserveZ){
				leftSprite.transform.localPosition = new Vector3(leftSprite.transform.localPosition.x, leftSprite.transform.localPosition.y, depth);
			}
		}

		if(rightSprite != null){
			rightSprite.transform.parent = centerSprite.transform;
			QuadData rightQuadData = rightSprite.currentQuadData;
			depth = rightSprite.transform.localPosition.z;
			rightSprite.transform.localPosition = -rightQuadData.topLeft.pos + centerQuadData.topRight.pos;

			if(preserveZ){
				rightSprite.transform.localPosition = new Vector3(rightSprite.transform.localPosition.x, rightSprite.transform.localPosition.y, depth);
			}
		}
	}
}
