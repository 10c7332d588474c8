using UnityEngine;

[ExecuteInEditMode]
public class GuiAnimationPositioning : MonoBehaviour {
	
	public bool allowEditingPositions;
	public bool editingStartPositions;
	public bool editingFinishPositions;
	public bool snapToStartPos;
	public bool snapToEndPos;
	bool oldPos = true;
	public GuiAnimationController guiAnimationController;

	void Update()
	{
		// Make sure the startPos values are set up correctly in the editor
		if(allowEditingPositions)
		{
			if(editingStartPositions && !editingFinishPositions)
			{
				// Then set the "startPos" views to be the current positions of specified Guis
				for(int i = 0; i < guiAnimationController.gosToAnimate.Length; i++)
				{
					if(guiAnimationController.gosToAnimate[i] != null)
					{
						guiAnimationController.positionsToMoveFrom[i].position = guiAnimationController.gosToAnimate[i].transform.position;
					}
				}
			}
			
			if(!editingStartPositions && editingFinishPositions)
			{
				// Then set the "FinishPos" views to be the current positions of specified Guis
				for(int i = 0; i < guiAnimationController.gosToAnimate.Length; i++)
				{
					if(guiAnimationController.gosToAnimate[i] != null)
					{
						guiAnimationController.positionsToMoveTo[i].position = guiAnimationController.gosToAnimate[i].transform.position;
					}
				}
			}
		}

		if(snapToStartPos || snapToEndPos)
		{
			editingStartPositions = false;
			editingFinishPositions = false;

			if(snapToStartPos)
			{
				snapToStartPos = false;
				for(int i = 0; i < guiAnimationController.gosToAnimate.Length; i++)
				{
					if(guiAnimationController.gosToAnimate[i] != null)
					{
						guiAnimationController.gosToAnimate[i].transform.position = guiAnimationController.positionsToMoveFrom[i].position;
					}
				}
			}
			
			if(snapToEndPos)
			{
				snapToEndPos = false;
				for(int i = 0; i < guiAnimationController.gosToAnimate.Length; i++)
				{
					if(guiAnimationController.gosToAnimate[i] != null)
					{
						guiAnimationController.gosToAnimate[i].transform.position = guiAnimationController.positionsToMoveTo[i].position;
					}
				}
			}
		}
	}
}
