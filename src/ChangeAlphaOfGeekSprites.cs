/*
 * Switches a set of sprites between two white tints that differ only in alpha, and applies the
 * inspector-chosen starting state on Awake.
 */
using UnityEngine;

public class ChangeAlphaOfGeekSprites : MonoBehaviour {

	public State state;
	public float alphaUnpressed = 0.3f;
	public float alphaPressed = 1.0f;
	private Color colorUnpressed;
	private Color colorActive;
	public GeekSprite[] geekSpritesToChangeAlpha;

	protected virtual void Awake()
	{
		// The colours are built once here, so later changes to the alpha fields have no effect
		// until the next Awake.
		colorUnpressed = new Color(1, 1, 1, alphaUnpressed);
		colorActive = new Color(1, 1, 1, alphaPressed);
		ChangeVisualState (state);
	}

	public void ChangeVisualState(State _state)
	{
		foreach(GeekSprite gs in geekSpritesToChangeAlpha)
		{
			if(_state == State.ACTIVE)
			{
				// Entries 0 to 3 are written, so each sprite's colors array needs at least four
				// elements.
				gs.config.colors[0] = colorActive;
				gs.config.colors[1] = colorActive;
				gs.config.colors[2] = colorActive;
				gs.config.colors[3] = colorActive;
			}
			else if(_state == State.INACTIVE)
			{
				gs.config.colors[0] = colorUnpressed;
				gs.config.colors[1] = colorUnpressed;
				gs.config.colors[2] = colorUnpressed;
				gs.config.colors[3] = colorUnpressed;
			}
			gs.UpdateColors();
		}
		state = _state;
	}

	public enum State
	{
		INACTIVE,
		ACTIVE
	}
}
