// Stand-in of the LeanTween plug-in: linear tweens that a runner object advances every frame,
// each ending exactly on its target before its completion is called.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LTDescr
{
	internal GameObject target;
	internal float startTime, duration;
	internal Action<float> apply;
	internal Action onComplete;
	internal Action<float> onUpdate;

	public LTDescr setOnComplete(Action pAction) { onComplete = pAction; return this; }
	public LTDescr setOnUpdate(Action<float> pAction) { onUpdate = pAction; return this; }
}

public class LeanTween : MonoBehaviour
{
	static LeanTween runner;
	static readonly List<LTDescr> tweens = new List<LTDescr>();

	static LTDescr Add(GameObject pTarget, float pTime, Action<float> pApply)
	{
		if (runner == null)
		{
			tweens.Clear();
			runner = new GameObject("~LeanTween").AddComponent<LeanTween>();
		}
		var pTween = new LTDescr { target = pTarget, startTime = Time.time, duration = pTime, apply = pApply };
		tweens.Add(pTween);
		return pTween;
	}

	static float Lerp(float pFrom, float pTo, float t) => t >= 1 ? pTo : pFrom + (pTo - pFrom) * t;

	void Update()
	{
		foreach (LTDescr nnTween in tweens.ToArray())
		{
			if (nnTween.target is not null && nnTween.target == null)
			{
				tweens.Remove(nnTween);
				continue;
			}
			float t = Time.time >= nnTween.startTime + nnTween.duration ? 1f : (Time.time - nnTween.startTime) / nnTween.duration;
			nnTween.apply?.Invoke(t);
			if (t >= 1f && tweens.Remove(nnTween))
				nnTween.onComplete?.Invoke();
		}
	}

	// Turns the object about the world axis through its own position by pAdd degrees in all.
	public static LTDescr rotateAround(GameObject pObj, Vector3 pAxis, float pAdd, float pTime)
	{
		Quaternion pFrom = pObj.transform.rotation;
		return Add(pObj, pTime, t => pObj.transform.rotation = Quaternion.AngleAxis(Lerp(0, pAdd, t), pAxis) * pFrom);
	}

	public static LTDescr moveLocalY(GameObject pObj, float pTo, float pTime)
	{
		float pFrom = pObj.transform.localPosition.y;
		return Add(pObj, pTime, t => pObj.transform.localPosition = new Vector3(pObj.transform.localPosition.x, Lerp(pFrom, pTo, t), pObj.transform.localPosition.z));
	}

	public static LTDescr value(GameObject pObj, float pFrom, float pTo, float pTime)
	{
		LTDescr pTween = null;
		pTween = Add(pObj, pTime, t => pTween.onUpdate?.Invoke(Lerp(pFrom, pTo, t)));
		return pTween;
	}

	public static LTDescr delayedCall(float pTime, Action pAction) => Add(null, pTime, null).setOnComplete(pAction);

	public static void cancel(GameObject pObj) { tweens.RemoveAll(t => ReferenceEquals(t.target, pObj)); }
}
