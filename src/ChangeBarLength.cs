/*
 * Resizes a horizontal bar sprite between zero and its authored width. Awake records the initial
 * scaleX as the full width and then collapses the bar to zero. AnimateScaleItween tweens from the
 * current width to fraction times full width, and iTween calls SetNewSize on each step; a width of
 * exactly zero hides the renderers.
 */
using UnityEngine;

public class ChangeBarLength : MonoBehaviour
{
	private GeekSprite geekSprite;
	public MeshController3Slice meshController3Slice;
	
	private float maxScale;

	public tk2dTextMesh tempText;
	
	void Awake()
	{
		geekSprite = gameObject.GetComponent<GeekSprite>();
		maxScale = geekSprite.config.scaleX;
		if(meshController3Slice == null)
		{
			meshController3Slice = GetComponent<MeshController3Slice>();
		}
		SetNewSize(0);
	}
	
	public void AnimateScaleItween(float scaleToChangeTo)
	{
		// For example, a full width of 2 and a fraction of 0.5 give a target of 1.
		scaleToChangeTo = scaleToChangeTo * maxScale;
		// ignoretimescale keeps the bars animating while game time is paused. onupdate calls
		// SetNewSize by name, so renaming that method stops the tween from resizing anything.
		iTween.ValueTo(base.gameObject, iTween.Hash("from", geekSprite.config.scaleX, "to", scaleToChangeTo,
			"time", TweenTimeReferences.timeForGuiBarsToScale, "onupdate", "SetNewSize", "ignoretimescale", true, "easetype", "linear"));
	}
	
	public void SetNewSize(float newSize)
	{
		geekSprite.config.scaleX = newSize;
		geekSprite.RegenerateMesh();
		
		bool setMeshRendsTo = true;
		// Only an exact zero hides the bar, so a very small width still renders.
		if(newSize == 0)
		{
			setMeshRendsTo = false;
		}
		
		SetMeshRenderers(setMeshRendsTo);
	}

	void SetMeshRenderers(bool _enabled)
	{
		renderer.enabled = _enabled;
		meshController3Slice.SetRenderers(_enabled);
	}
}
