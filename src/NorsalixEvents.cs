using System;

/// <summary>
/// The game's global events. Each starts as an empty delegate, so callers invoke it with no null
/// check.
/// </summary>
public static class NorsalixEvents
{
	public static Action<string> uiButtonClickEvent = (s) => { };
	public static Action<string> popupClosedEvent = (s) => { };
	public static Action refreshStoreItemEvent = () => { };
	public static Action refreshRvStatusEvent = () => { };
	public static Action pageAdsCloseEvent = () => { };

	/// <summary>
	/// While false, the buttons ignore clicks.
	/// </summary>
	public static bool enableUiTouch = true;
}
