/*
 * Opens the popup named DallenexPersuaderPopup; its callback only returns early when no window
 * arrives.
 */
using UnityEngine;

public class DallenexPersuaderManager {
	
	public static void ShowDallenexPersuader()
	{
		CorePopupCreator.ShowPopup<DallenexPersuaderPopup> ("DallenexPersuaderPopup", delegate(DallenexPersuaderPopup window) {
			
			if(window == null)
				return;
		});
	}
}
