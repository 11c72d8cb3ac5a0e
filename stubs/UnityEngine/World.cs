// Stand-in of the Unity engine: camera rays, box colliders and raycasts, renderers and materials.
// Nothing is drawn and nothing is simulated.
using Num = System.Numerics;

namespace UnityEngine
{
	public class Material : Object { }
	public class AudioClip : Object { }

	public class Renderer : Component
	{
		public Material material;
	}

	public class BoxCollider : Component
	{
		public Vector3 size = Vector3.one;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 pOrigin, Vector3 pDirection) { origin = pOrigin; direction = pDirection.normalized; }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Transform transform;
	}

	public static class Screen
	{
		public static int width = 1080;
		public static int height = 1920;
	}

	public class Camera : Component
	{
		public float fieldOfView = 60f;
		public RenderTexture targetTexture;

		public static Camera main
		{
			get
			{
				foreach (GameObject nnObj in Engine.objects)
				{
					if (nnObj.tag == "MainCamera" && nnObj.activeInHierarchy && nnObj.GetComponent<Camera>() is Camera pCam)
						return pCam;
				}
				return null;
			}
		}

		public void Render() { }

		// A perspective ray from the camera through a screen point in pixels, y up.
		public Ray ScreenPointToRay(Vector3 pPos)
		{
			float pTan = System.MathF.Tan(fieldOfView * 0.5f * System.MathF.PI / 180f);
			float pAspect = (float)Screen.width / Screen.height;
			var pDir = new Vector3((pPos.x / Screen.width * 2 - 1) * pTan * pAspect, (pPos.y / Screen.height * 2 - 1) * pTan, 1);
			return new Ray(transform.position, transform.rotation * pDir);
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		// The nearest box in front of the ray within pMaxDistance, on the layers of the mask.
		public static bool Raycast(Ray pRay, out RaycastHit pHit, float pMaxDistance, int pLayerMask = DefaultRaycastLayers)
		{
			pHit = default;
			foreach (GameObject nnObj in Engine.objects)
			{
				BoxCollider pBox = nnObj.GetComponent<BoxCollider>();
				if (pBox is null || !nnObj.activeInHierarchy || (pLayerMask & (1 << nnObj.layer)) == 0)
					continue;
				Num.Matrix4x4.Invert(nnObj.transform.LocalToWorld, out var pInverse);
				Num.Vector3 pOrigin = Num.Vector3.Transform(pRay.origin.N, pInverse);
				Num.Vector3 pDir = Num.Vector3.TransformNormal(pRay.direction.N, pInverse);
				float pNear = float.MinValue, pFar = float.MaxValue;
				int pAxis = -1;
				for (int i = 0; i < 3; i++)
				{
					float pHalf = System.Math.Abs(pBox.size[i]) * 0.5f;
					if (System.Math.Abs(pDir[i]) < 1e-9f)
					{
						if (System.Math.Abs(pOrigin[i]) > pHalf)
							pFar = float.MinValue;
						continue;
					}
					float t1 = (-pHalf - pOrigin[i]) / pDir[i], t2 = (pHalf - pOrigin[i]) / pDir[i];
					if (System.Math.Min(t1, t2) > pNear)
					{
						pNear = System.Math.Min(t1, t2);
						pAxis = i;
					}
					pFar = System.Math.Min(pFar, System.Math.Max(t1, t2));
				}
				// The ray is unit length in world space, so its parameter is the world distance.
				if (pAxis < 0 || pNear > pFar || pNear < 0 || pNear > pMaxDistance || (pHit.transform is not null && pNear >= pHit.distance))
					continue;
				var pNormal = Vector3.zero;
				pNormal[pAxis] = pDir[pAxis] > 0 ? -1 : 1;
				pHit = new RaycastHit
				{
					point = pRay.origin + pRay.direction * pNear,
					normal = (nnObj.transform.rotation * pNormal).normalized,
					distance = pNear,
					transform = nnObj.transform,
				};
			}
			return pHit.transform is not null;
		}
	}
}
