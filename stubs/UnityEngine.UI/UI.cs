// Stand-in of the Unity engine's UI: texts, buttons, a scroll view, a grid and a canvas scaler,
// with their state only; nothing is laid out or drawn.
using System;

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}

	public class Button : Component
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public class ButtonClickedEvent
		{
			Action listeners;
			public void AddListener(Action pListener) { listeners += pListener; }
			public void Invoke() { listeners?.Invoke(); }
		}
	}

	public class ScrollRect : Component
	{
		public float verticalNormalizedPosition;
		public Vector2 velocity;
	}

	public class GridLayoutGroup : Component
	{
		public Vector2 cellSize, spacing;
	}

	public class CanvasScaler : Component { }
}
