/*
 * Debug overlay that lists every loaded texture with its runtime memory in megabytes, largest
 * first, plus a total drawn with OnGUI. One instance is reachable through GetInstance. Profiling
 * runs once after a delay, optionally at Start, or repeatedly on a timer through coroutines.
 */
using UnityEngine;
using System.Collections;
using System;

public class TextureProfiler : MonoBehaviour
{
	public Color textColor = Color.white;
	public bool autoStart;
	public int autoStartDelay;

	private string outputStr = "-";
	private GUIStyle style = new GUIStyle();
	private static TextureProfiler instance;

	/// <summary>
	/// Creates a new object holding the profiler on first call; Awake then keeps that component as
	/// the instance.
	/// </summary>
	public static TextureProfiler GetInstance()
	{
		if (instance == null)
		{
			instance = new GameObject{
				name = "TextureProfiler"
			}.AddComponent<TextureProfiler>();
		}

		return instance;
	}
	
	/// <summary>
	/// Only the first TextureProfiler to wake becomes the instance, and later ones keep running but
	/// are not returned.
	/// </summary>
	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if (autoStart)
		{
			ProfileWithDelay(autoStartDelay);
		}

		style.normal.textColor = textColor;
	}

	void OnGUI(){
		GUI.Label(new Rect(0,0, Screen.width,Screen.height), outputStr, style);
	}

	public void Profile()
	{
		ProfileWithDelay(0);
	}

	public void ProfileWithDelay(float delay)
	{
		StartCoroutine(Execute(delay));
	}

	IEnumerator Execute(float delay)
	{
		yield return new WaitForSeconds(delay);
		Process();
	}

	public void ProfileWithRepeat(float delay)
	{
		StartCoroutine(ProfileWithRepeatCo(delay));
	}

	/// <summary>
	/// Loops until the component or its object is disabled or destroyed, refreshing the overlay
	/// every delay seconds.
	/// </summary>
	IEnumerator ProfileWithRepeatCo(float delay)
	{
		while (true)
		{
			Process();
			yield return new WaitForSeconds(delay);
		}
	}
	void Process ()
	{

		string output = string.Empty;
		Texture[] textures = Resources.FindObjectsOfTypeAll(typeof(Texture)) as Texture[];
		Array.Sort(textures,new TextureSorter());

		float totalMb = 0;
		foreach(Texture t in textures)
		{
			// Bytes divided by 1024 twice give megabytes, so a 4,194,304-byte texture shows as
			// 4.00mb.
			float mb = Profiler.GetRuntimeMemorySize(t)/1024.0f/1024.0f;

			output += "t:"+t.name+" ,s:"+mb.ToString("F2") + "mb ,w:" +t.width+" ,h:"+t.height+"\n";
			totalMb += mb;
		}

		outputStr = "Total:" +totalMb + "mb\n" +output;
	}
}

public class TextureSorter : IComparer
{
	int IComparer.Compare( System.Object o1, System.Object o2 )
	{
		// Compares o2 to o1, reversing the usual order, so Array.Sort puts the largest textures
		// first.
		return Profiler.GetRuntimeMemorySize(o2 as Texture).CompareTo(Profiler.GetRuntimeMemorySize(o1 as Texture));
	}
}
