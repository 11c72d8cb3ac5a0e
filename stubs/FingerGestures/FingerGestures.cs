// Stand-in of the FingerGestures plug-in: drag, swipe and pinch recognizers that read the engine's
// touches each frame.
using UnityEngine;

public enum ContinuousGesturePhase { None, Started, Updated, Ended }

public class DragGesture
{
	public ContinuousGesturePhase Phase;
	public Vector2 Position, DeltaMove;
}

public class SwipeGesture
{
	public Vector2 StartPosition, Position;
}

public class PinchGesture
{
	public float Delta;
}

public class GestureRecognizerTS<T> : MonoBehaviour
{
	public delegate void GestureEventHandler(T gesture);
	public event GestureEventHandler OnGesture;
	protected void Raise(T pGesture) { OnGesture?.Invoke(pGesture); }
}

/// <summary>One finger that has moved a few pixels: Started, Updated each frame, Ended on lift.</summary>
public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
	bool down, dragging;
	Vector2 startPos, lastPos;

	void Update()
	{
		if (Input.touchCount != 1)
		{
			if (dragging)
				Raise(new DragGesture { Phase = ContinuousGesturePhase.Ended, Position = lastPos, DeltaMove = Vector2.zero });
			down = dragging = false;
			return;
		}
		Vector2 pPos = Input.GetTouch(0).position;
		if (!down)
		{
			down = true;
			startPos = lastPos = pPos;
			return;
		}
		if (!dragging && (pPos - startPos).magnitude < 5f)
			return;
		Raise(new DragGesture { Phase = dragging ? ContinuousGesturePhase.Updated : ContinuousGesturePhase.Started, Position = pPos, DeltaMove = pPos - lastPos });
		dragging = true;
		lastPos = pPos;
	}
}

/// <summary>One finger lifted after moving at least 50 px within half a second.</summary>
public class SwipeRecognizer : GestureRecognizerTS<SwipeGesture>
{
	bool down;
	float startTime;
	Vector2 startPos, lastPos;

	void Update()
	{
		if (Input.touchCount == 1)
		{
			lastPos = Input.GetTouch(0).position;
			if (!down)
			{
				down = true;
				startPos = lastPos;
				startTime = Time.time;
			}
			return;
		}
		if (down && Input.touchCount == 0 && (lastPos - startPos).magnitude >= 50f && Time.time - startTime <= 0.5f)
			Raise(new SwipeGesture { StartPosition = startPos, Position = lastPos });
		down = false;
	}
}

/// <summary>Two fingers: Delta is the change of their distance since the last frame.</summary>
public class PinchRecognizer : GestureRecognizerTS<PinchGesture>
{
	float lastDistance = -1f;

	void Update()
	{
		if (Input.touchCount != 2)
		{
			lastDistance = -1f;
			return;
		}
		float pDistance = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
		if (lastDistance >= 0 && pDistance != lastDistance)
			Raise(new PinchGesture { Delta = pDistance - lastDistance });
		lastDistance = pDistance;
	}
}
