/*
 * A window that can be hidden and shown without being closed; Show reactivates it and calls
 * Refresh.
 */
using UnityEngine;
public class HierarchicalWindow : Window
{
	private HierarchicalWindow currentChild;
	private string path;

	public virtual void Show(){
        gameObject.SetActive(true);
		Refresh();
	}
	public virtual void Hide(){
        gameObject.SetActive(false);
	}
	
	public virtual void Refresh(){
	}
}
