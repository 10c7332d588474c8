using UnityEngine;

public class DScaleTween : DTween {
	
	Vector3 newScale;
	Vector3 startScale;
	
	/// <summary>
	/// Scale from the object's current scale to the new scale.
	/// </summary>
	/// <param name='newScale'>
	/// New scale to set this objects scale to
	/// </param>
	public void scaleTo(Vector3 newScale) {
		this.newScale = newScale;
		startScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		tweenReady();
	}
	
	/// <summary>
	/// Scale from current scale to current scale + scale.
	/// </summary>
	/// <param name='newScale'>
	/// Scale to add to the objects current scale
	/// </param>
	public void scaleToRelative(Vector3 newScale) {
		startScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		this.newScale = startScale + newScale;
		tweenReady();
	}
	
	/// <summary>
	/// Scale from the new scale to the object's current scale.
	/// </summary>
	/// <param name='newScale'>
	/// New scale to set this objects scale from
	/// </param>
	public void scaleFrom(Vector3 newScale) {
		startScale = newScale;
		this.newScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
		tweenReady();
	}
	
	/// <summary>
	/// Scale from current scale + scale to current scale.
	/// </summary>
	/// <param name='scale'>
	/// Scale to add to the objects current scale
	/// </param>
	public void scaleFromRelative(Vector3 scale) {
		newScale = transform.localScale;
		startScale = transform.localScale + scale;
		tweenReady();
	}

	private void tweenReady() {
		transform.localScale = startScale;
	}
	protected override void onProgress (float progress)
	{
		base.onProgress (progress);
		transform.localScale = startScale + ((newScale - startScale) * progress);
	}
}
