/*
 * Serializable menu entry: an id, which pointer sides it uses, the transforms the arrows move to,
 * an optional parent and highlight target.
 */
using System;
using UnityEngine;

[Serializable]
public class MenuSelectorPoint
{
	public string id;
	public MenuSelectorPointType type;
	public Transform parent;
	public Transform leftPos;
	public Transform rightPos;
	public GameObject coreObj;

	/// <summary>
	/// Both side transforms set means active if either is; one set uses that one; neither falls
	/// back to coreObj, else false.
	/// </summary>
	public bool IsActive()
	{
		if (this.leftPos == null)
		{
			if (this.rightPos != null)
			{
				return this.rightPos.gameObject.activeInHierarchy;
			}
			if (this.coreObj != null)
			{
				return this.coreObj.activeInHierarchy;
			}
		}
		else if (this.rightPos == null)
		{
			if (this.leftPos != null)
			{
				return this.leftPos.gameObject.activeInHierarchy;
			}
			if (this.coreObj != null)
			{
				return this.coreObj.activeInHierarchy;
			}
		}
		else
		{
			return this.leftPos.gameObject.activeInHierarchy || this.rightPos.gameObject.activeInHierarchy;
		}
		return false;
	}
}
