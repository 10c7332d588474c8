/*
 * Highlights one button in a group and resets the others. activeBtn is 1-based, so entry i is
 * active when activeBtn equals i+1, and passing 0 turns every entry off. Null entries in either
 * array are skipped.
 */
using UnityEngine;

public class ChangeActiveStatesOfButtons : MonoBehaviour
{
	public MeshController3Slice[] blueHighlightBtns;
	public tk2dTextMesh[] textBtns;
	
	public void SetStates(int activeBtn)
	{
		for(int i = 0; i < blueHighlightBtns.Length; i++)
		{
			if(blueHighlightBtns[i] != null)
			{
				bool setActive;
				if(activeBtn == i+1)
				{
					setActive = true;
				}else
				{
					setActive = false;
				}
				
				blueHighlightBtns[i].SetRenderers(setActive);

			}
		}
		
		for(int i = 0; i < textBtns.Length; i++)
		{
			if(textBtns[i] != null)
			{
				if(activeBtn == i+1)
				{
					SetColours(textBtns[i], true);
				}else
				{
					SetColours(textBtns[i], false);
				}
			}
		}
	}
	
	void SetColours(tk2dTextMesh text, bool active)
	{
		if(active)
		{
			// The active text gets a light-blue two-colour gradient, while inactive text returns
			// to plain white in both colours.
			text.color = new Color(0.7188f, 0.9765f, 1f, 1f);
			text.color2 = new Color(0.3711f, 0.9453f, 1f, 1f);
			text.Commit();
		}else
		{
			text.color = new Color(1f, 1f, 1f, 1f);
			text.color2 = new Color(1f, 1f, 1f, 1f);
			text.Commit();
		}
	}
}
