/*
 * Blocks play outside a configured date window. Start builds the start and end dates from month
 * and day settings in a fixed year. Every frame, Update compares the local clock with them and
 * opens the out-of-date popup when it falls outside.
 */
using UnityEngine;

public class DateTimeChecker : StaticScript {
	public DefaultInt monthStart = new DefaultInt{name = "DateTimeChecker_MonthStart", defaultedValue = 7};
	System.DateTime dateStart;
	public DefaultInt monthEnd = new DefaultInt{name = "DateTimeChecker_MonthEnd", defaultedValue = 7};
	System.DateTime dateEnd;
	public DefaultInt dayStart = new DefaultInt{name = "DateTimeChecker_DayStart", defaultedValue = 22};
	public DefaultInt dayEnd = new DefaultInt{name = "DateTimeChecker_DayEnd", defaultedValue = 27};
	
	// Use this for initialization
	void Start () {
		// Both bounds are at midnight, so any time after the first instant of the end day counts
		// as out of range.
		dateStart = new System.DateTime(2013,monthStart,dayStart,0,0,0);
		dateEnd = new System.DateTime(2013,monthEnd,dayEnd,0,0,0);
	}
	
	// Update is called once per frame
	void Update () {
		if(System.DateTime.Now < dateStart){
			ShowOutOfDateRangePopup();
		}else if(System.DateTime.Now > dateEnd){
			ShowOutOfDateRangePopup();
		}
	}
	
	void ShowOutOfDateRangePopup() {
		// Checks for an existing window so the per-frame call opens at most one popup.
		if(WindowManager.defaultManager.getWindowOfType<TestflightVersionOutOfDate>() == null){
            CorePopupCreator.ShowPopup<TestflightVersionOutOfDate>("TestflightVersionOutOfDate", delegate(TestflightVersionOutOfDate window)
            {
            });
        }
	}
}
