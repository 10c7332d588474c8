/*
 * Base MonoBehaviour tween that advances time each frame after an optional delay, maps progress
 * through the chosen easing and passes it to onProgress. Subclasses apply the value in onProgress.
 * When progress reaches 1, onComplete fires once and the component destroys itself.
 */
using UnityEngine;

public class DTween : MonoBehaviour {
	public enum Easing { LINEAR, EASEOUTBACK, EASEINBACK, EASEOUTSINE };
	public delegate void Complete();
	public event Complete onComplete;

	protected float time = 0;
	public float delay = 0;
	
	public float duration = 1.0f;
	public Easing easing = Easing.EASEOUTBACK;
	void Start () {

	}
	void Update () {
		// When the delay runs out partway through a frame, the overshoot carries into time. For
		// example, delay 0.01 with deltaTime 0.03 gives delay -0.02, then time += 0.02 - 0.03,
		// then time += 0.03, so time ends at 0.02.
		if(delay > 0) delay -= Time.deltaTime;
		if(delay < 0) {
			time += -delay - Time.deltaTime;
			delay = 0;
		}
		if(delay != 0) return;
		time += Time.deltaTime;

		float progress = time / duration;
		// Clamping stops the easing functions from being fed values past 0..1 when a frame
		// overshoots duration.
		progress = Mathf.Clamp(progress, 0, 1);

		if(easing == Easing.EASEOUTBACK) onProgress (easeOutBack(0, 1, progress));
		else if(easing == Easing.EASEINBACK) onProgress (easeInBack(0, 1, progress));
		else if(easing == Easing.EASEOUTSINE) onProgress(easeOutSine(0, 1, progress));
		else onProgress (progress);

		// Destroy(this) removes only this component, not its GameObject; completeDestroy removes
		// the object.
		if(progress >= 1) {
			if(onComplete != null) onComplete();
			onComplete = null;
			Destroy(this);
		}
	}
	
	///<sumary>Call this method on a script when you want to destroy it while it goes undestroyed by default</summary>
	public virtual void completeDestroy() {
		Destroy (gameObject);
	}
	void OnDestroy() {
		onComplete = null;
	}
	
	
	//easing methods
	protected virtual void onProgress (float progress) {}
	
	private float easeOutSine (float start, float end, float value){
		return (start - end) * Mathf.Sin(value / (start - end) * (Mathf.PI / 2));
	}

	/// <summary>
	/// Mirrors easeOutBack by running it backwards: with start 0 and end 1, progress 0 gives 0 and
	/// progress 1 gives 1, and the overshoot comes at the start.
	/// </summary>
	private float easeInBack(float start, float end, float value) {
		return easeOutBack(end,start,end - (value-start));
	}
	
	/// <summary>
	/// Shifts value to the range -1..0 and applies a cubic with overshoot constant s. Progress 0
	/// gives 0 and progress 1 gives 1, with a rise past 1 just before the end.
	/// </summary>
	private float easeOutBack(float start, float end, float value) {

		float s = 1.70158f;
		end -= start;
		value = (value) / 1 - 1;
		return end * ( value * value * ( ( s + 1 ) * value + s ) + 1 ) + start;
		
	}
}
