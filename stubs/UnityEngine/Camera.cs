// Stand-in for the Unity engine: Camera (projection math, Camera.main, what the main camera sees); draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly HashSet<Renderer> shown = new HashSet<Renderer>();
		internal static Camera Internal_current;
		float aspectSet;

		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; } = new Color(0.192f, 0.302f, 0.475f, 0.02f);
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
		public RenderTexture targetTexture { get; set; }

		public Rect pixelRect
		{
			get {
				Rect r = rect;
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
			}
		}
		public float pixelWidth { get { return pixelRect.width; } }
		public float pixelHeight { get { return pixelRect.height; } }
		public float aspect { get { return aspectSet > 0f ? aspectSet : pixelHeight > 0f ? pixelWidth / pixelHeight : 1f; } set { aspectSet = value; } }
		public void ResetAspect() { aspectSet = 0f; }

		public static Camera main
		{
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled && go.activeInHierarchy) return c;
				}
				return null;
			}
		}

		// The camera rendering now (the engine sets Internal_current while it runs render messages), else the main camera.
		public static Camera current { get { return Internal_current != null ? Internal_current : main; } }

		public static Camera[] allCameras
		{
			get {
				List<Camera> list = new List<Camera>();
				foreach (Object o in Object.FindObjectsOfType(typeof(Camera))) {
					Camera c = (Camera)o;
					if (c != null && c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
				}
				return list.ToArray();
			}
		}

		/// <summary>
		/// Draws nothing in this stub, unlike Unity, where this renders the camera's view.
		/// </summary>
		public void Render() { }

		float TanHalf { get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }
		Vector3 ToLocal(Vector3 world) { return Quaternion.Inverse(transform.rotation) * (world - transform.position); }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 l = ToLocal(position);
			float hy = orthographic ? orthographicSize : l.z * TanHalf, hx = hy * aspect;
			return new Vector3(l.x / hx * 0.5f + 0.5f, l.y / hy * 0.5f + 0.5f, l.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float hy = orthographic ? orthographicSize : position.z * TanHalf, hx = hy * aspect;
			return transform.position + transform.rotation * new Vector3((position.x - 0.5f) * 2f * hx, (position.y - 0.5f) * 2f * hy, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 o = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(o, (orthographic ? transform.forward : o - transform.position).normalized);
		}

		public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }

		// The renderer's bounds are culled when all eight corners lie outside one frustum plane.
		bool Sees(Renderer renderer)
		{
			if ((cullingMask & 1 << renderer.gameObject.layer) == 0) return false;
			Bounds b = renderer.bounds;
			Vector3 mn = b.min, mx = b.max;
			int outside = 63;
			for (int i = 0; i < 8; i++) {
				Vector3 l = ToLocal(new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z));
				float hy = orthographic ? orthographicSize : l.z * TanHalf, hx = hy * aspect;
				outside &= (l.z < nearClipPlane ? 1 : 0) | (l.z > farClipPlane ? 2 : 0) | (l.x > hx ? 4 : 0) | (l.x < -hx ? 8 : 0) | (l.y > hy ? 16 : 0) | (l.y < -hy ? 32 : 0);
			}
			return outside == 0;
		}

		// After LateUpdate: renderers entering or leaving the main camera's view get OnBecameVisible / OnBecameInvisible.
		internal static void Internal_UpdateVisibility()
		{
			// Only the main camera decides visibility here, so no visibility messages go out when
			// it is missing; Unity sends OnBecameVisible and OnBecameInvisible for any camera, the
			// Scene view included.
			Camera cam = main;
			HashSet<Renderer> now = new HashSet<Renderer>();
			if (cam != null)
				foreach (Object o in Object.FindObjectsOfType(typeof(Renderer))) {
					Renderer r = (Renderer)o;
					if (r != null && r.enabled && r.gameObject.activeInHierarchy && cam.Sees(r)) now.Add(r);
				}
			foreach (Renderer r in shown)
				if (r != null && !now.Contains(r)) {
					r.isVisible = false;
					if (r.gameObject.activeInHierarchy) r.gameObject.SendMessage("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
				}
			foreach (Renderer r in now)
				if (!shown.Contains(r)) {
					r.isVisible = true;
					r.gameObject.SendMessage("OnBecameVisible", SendMessageOptions.DontRequireReceiver);
				}
			shown.Clear();
			shown.UnionWith(now);
		}
	}
}
