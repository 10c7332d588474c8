using UnityEngine;

/// <summary>
/// A bar showing percent (0..1) on its filling part. Counting past 1 starts over (the overlay's
/// loader keeps adding to it while it waits).
/// </summary>
public class ProgressBar : MonoBehaviour
{
	public ProgressSizing bar;

	private float _percent;

	public float percent
	{
		get { return _percent; }
		set
		{
			_percent = value > 1 ? value - Mathf.Floor(value) : Mathf.Max(0, value);
			if (bar != null)
			{
				bar.SetValue(_percent);
			}
		}
	}
}
