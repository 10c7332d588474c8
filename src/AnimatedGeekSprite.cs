/*
 * Plays frame animations by swapping sprites on the required sibling GeekSprite, in edit mode as
 * well as at runtime. Play looks up a named animation in the sprite's collection and starts it.
 * Update turns the elapsed time into a frame index and swaps only when that index changes. Stop
 * and Pause both just clear the playing flag, while ClearAnimation also drops the current
 * animation.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(GeekSprite))]
[ExecuteInEditMode]
public class AnimatedGeekSprite : MonoBehaviour
{
	public List<string> animations = new List<string>();
	public float speedMulti = 1.0f;
	
	
	[HideInInspector] private float position;
	private bool isPlaying;
	
	[HideInInspector] public GeekSpriteAnimation currentAnimation;
	
	[HideInInspector] public int frame;
	
	/// <summary>
	/// Calls GetComponent on every access; RequireComponent keeps the component present.
	/// </summary>
	private GeekSprite geekSprite
	{
		get
		{
			return GetComponent<GeekSprite>();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		position = 0;
		isPlaying = false;

		if(currentAnimation != null && currentAnimation.sprites.Count > 0)
		{
			isPlaying = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isPlaying && currentAnimation != null)
		{
			position += Time.deltaTime;
			
			// Each frame lasts 1/(frameRate*speedMulti) seconds: at 10 fps and speedMulti 1,
			// position 0.35 gives floor(3.5)=3, and with 4 sprites position 0.45 wraps to 4 % 4 =
			// 0.
			int index = Mathf.FloorToInt(position / (1.0f / (currentAnimation.frameRate * speedMulti))) % currentAnimation.sprites.Count;
			
			if(frame != index)
			{
				frame = index;
				
				geekSprite.SwapSprite(currentAnimation.sprites[frame],currentAnimation.sprites[frame].config);
			}
		}
	}
	
	/// <summary>
	/// Returns false when no animation has that name, or when it is already the one playing;
	/// position is not reset, so timing carries on from the elapsed time.
	/// </summary>
	public bool Play (string name)
	{
		List<GeekSpriteAnimation> geekSpriteAnimations = geekSprite.sprite.collection.animations;
		
		foreach(GeekSpriteAnimation anim in geekSpriteAnimations)
		{
			if(anim.name == name && (currentAnimation == null || currentAnimation.name != anim.name || !isPlaying))
			{
				currentAnimation = anim;
				this.isPlaying = true;

				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Hides the GeekSprite in the inspector while this component is enabled, and shows it again on
	/// disable.
	/// </summary>
	void OnEnable ()
	{
		geekSprite.hideFlags = HideFlags.HideInInspector;
	}

	void OnDisable ()
	{		
		geekSprite.hideFlags = HideFlags.None;
	}

	public void ClearAnimation()
	{
		Stop();
		this.currentAnimation = null;
	}
	
	public void Stop()
	{
		isPlaying = false;
	}
	
	/// <summary>
	/// Keeps position, so a later Play continues from the same elapsed time.
	/// </summary>
	public void Pause()
	{
		isPlaying = false;
	}
}
