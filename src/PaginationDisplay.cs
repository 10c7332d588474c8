/*
 * Shows page navigation buttons and a page label. Taps on back or next only raise OnPageChanged
 * with the neighbouring page. The shown page changes only when a caller passes it back through
 * SetPage.
 */
using UnityEngine;

public class PaginationDisplay : MonoBehaviour {

	public InputElement backButton;
	public InputElement nextButton;
	public tk2dTextMesh pageText;

	/// <summary>
	/// One-based: the back button hides on page 1.
	/// </summary>
	private int page = 1;
	private int maxPages = 10;

	public event System.Action<int> OnPageChanged;
	/// <summary>
	/// Keeps the current page count.
	/// </summary>
	public void SetPage(int page) {
		this.SetPage(page, this.maxPages);
	}

	public void SetPage(int page, int maxPages) {
		this.page = page;
		this.maxPages = maxPages;
		// Back is hidden on the first page and next on the last.
		backButton.gameObject.SetActive(page == 1 ? false : true);
		nextButton.gameObject.SetActive(page == maxPages ? false : true);
		pageText.text = "Page: " + page.ToString().ZeroPadLeft(3) + "/" + maxPages.ToString().ZeroPadLeft(3);
		pageText.Commit();
	}

	public int GetCurrentPage() {
		return this.page;
	}

	void OnEnable() {
		backButton.inputAction += this.HandleInputAction;
		nextButton.inputAction += this.HandleInputAction;
	}

	void HandleInputAction (InputElement element, InputElement.InputAction action, IInput input) {
		// Only taps move the page; other input actions are ignored.
		if(action != InputElement.InputAction.TAP) { 
			return;
		}

		if(element == backButton) {
			RaisePageChange(this.page - 1);
		} else if(element == nextButton) {
			RaisePageChange(this.page + 1);
		}
	}

	void RaisePageChange(int newPage) {
		// Out-of-range pages are dropped, so next on page 10 of 10 raises nothing. The event is
		// also skipped when it has no listeners.
		if(newPage >= 1 && newPage <= maxPages && this.OnPageChanged != null) {
			this.OnPageChanged(newPage);
		}
	}

	void OnDisable() {
		backButton.inputAction -= this.HandleInputAction;
		nextButton.inputAction -= this.HandleInputAction;
	}
}
