/*
 * Keeps the overlay's side menu of view buttons. AddButton records each button with its view type
 * and login rule; UpdatePositions picks which buttons show and gives the shown ones stacked
 * targets, which Update eases towards. While enabled, a released button asks the overlay for its
 * view, and SetCurrent grays all but the current view's button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZenroRa
{
	// The overlay's side menu: one button per view, shown for the login state its type names.
	public class DallenexMenu
	{
		public enum ButtonType
		{
			ShowOnLogout,
			ShowOnLogin
		}
		
		private class MenuButton
		{
			public InputElement element;
			public Type viewType;
			public ButtonType type;
			public Vector3 target;
		}
		
		private const float BUTTON_X = -0.95f;
		private const float BUTTON_TOP = 0.75f;
		private const float BUTTON_SPACING = 0.3f;
		
		private readonly DallenexClientAPI client;
		private readonly DallenexOverlay overlay;
		private readonly List<MenuButton> buttons = new List<MenuButton>();
		private bool enabled;
		private Type current;
		
		public DallenexMenu(DallenexClientAPI client, DallenexOverlay overlay) {
			
			this.client = client;
			this.overlay = overlay;
		}
		
		public void Enable() {
			
			enabled = true;
			// Buttons added while disabled were left unsubscribed; each Enable subscribes every
			// button once more, so it pairs with Disable.
			buttons.ForEach(button => button.element.inputAction += HandleInputAction);
			UpdatePositions();
		}
		
		public void Disable() {
			
			enabled = false;
			buttons.ForEach(button => button.element.inputAction -= HandleInputAction);
		}
		
		public void AddButton(InputElement button, Type viewType, GeekSpriteReference icon, ButtonType type) {
			
			GeekSprite sprite = button.GetComponentInChildren<GeekSprite>();
			if(sprite != null)
				sprite.SwapSprite(icon);
			
			button.gameObject.name = viewType.Name + "Button";
			buttons.Add(new MenuButton { element = button, viewType = viewType, type = type });
			
			if(enabled)
				button.inputAction += HandleInputAction;
			
			UpdatePositions();
			
			// Placed at its target now, so a new button appears in its slot instead of sliding in.
			MenuButton added = buttons[buttons.Count - 1];
			button.transform.localPosition = added.target;
			button.transform.localScale = Vector3.one;
		}
		
		// Shows the buttons of the current login state, stacked down the menu's side; hides the others.
		public void UpdatePositions() {
			
			bool loggedIn = client != null && client.isLoggedIn;
			int index = 0;
			
			foreach(MenuButton button in buttons) {
				
				bool visible = (button.type == ButtonType.ShowOnLogin) == loggedIn;
				button.element.gameObject.SetActive(visible);
				
				if(visible) {
					// Only shown buttons take slots: the third shown sits at y = 0.75 - 2 * 0.3 =
					// 0.15.
					button.target = new Vector3(BUTTON_X, BUTTON_TOP - index * BUTTON_SPACING, 0);
					index++;
				}
			}
		}
		
		// Slides each shown button towards its place.
		public void Update() {
			
			foreach(MenuButton button in buttons) {
				
				if(button.element == null || !button.element.gameObject.activeSelf)
					continue;
				
				Transform t = button.element.transform;
				// Covers a fifth of the remaining gap per call: a gap of 1 becomes 0.8, then 0.64,
				// never exactly zero.
				t.localPosition = Vector3.Lerp(t.localPosition, button.target, 0.2f);
			}
		}
		
		// Highlights the button of the view shown: the others are dimmed.
		public void SetCurrent(IDallenexOverlayView view) {
			
			current = view == null ? null : view.GetType();
			
			foreach(MenuButton button in buttons) {
				
				// Types must match exactly: a view of a subclass leaves the button gray, and a
				// null view grays all.
				Color color = button.viewType == current ? Color.white : Color.gray;
				
				foreach(GeekSprite sprite in button.element.GetComponentsInChildren<GeekSprite>()) {
					
					sprite.config.colors = new Color[] { color, color, color, color };
					sprite.UpdateColors();
				}
			}
		}
		
		private void HandleInputAction(InputElement element, InputElement.InputAction action, IInput input) {
			
			if(action != InputElement.InputAction.UP)
				return;
			
			MenuButton button = buttons.Find(item => item.element == element);
			
			// Named by Type.ToString(), the namespace-qualified name, not Type.Name as in the
			// button's GameObject name.
			if(button != null)
				overlay.ShowView<BaseDallenexView>(button.viewType.ToString());
		}
	}
}
