// Stand-in for the Unity engine: Renderer (keeps its materials and flags; bounds from the object's collider or transform).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		// Slots are replaced, never changed in place; own[i] == this marks an instance this renderer made or was given.
		Material[] mats = new Material[0];
		object[] own = new object[0];

		public bool enabled { get; set; } = true;
		public bool isVisible { get; internal set; }
		public bool castShadows { get; set; } = true;
		public bool receiveShadows { get; set; } = true;

		public Bounds bounds
		{
			get {
				Collider c = GetComponent<Collider>();
				if (c != null) return c.bounds;
				return Physics.ShapeBounds(new ColliderShape { box = true, p = transform.position, rot = transform.rotation, h = Physics.Abs(transform.lossyScale) * 0.5f });
			}
		}

		public Material sharedMaterial { get { return mats.Length > 0 ? mats[0] : null; } set { Set(0, value, false); } }
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); own = new object[mats.Length]; } }
		public Material material { get { return Instance(0); } set { Set(0, value, true); } }

		public Material[] materials
		{
			get {
				for (int i = 0; i < mats.Length; i++) Instance(i);
				return (Material[])mats.Clone();
			}
			set {
				sharedMaterials = value;
				for (int i = 0; i < own.Length; i++) own[i] = this;
			}
		}

		Material Instance(int i)
		{
			if (i >= mats.Length || mats[i] == null) return null;
			if (!ReferenceEquals(own[i], this)) Set(i, new Material(mats[i]) { name = mats[i].name + " (Instance)" }, true);
			return mats[i];
		}

		// A copy made by Instantiate shares the materials and owns none of them.
		internal override void Internal_Cloned(Component src, Dictionary<Object, Object> map) { own = new object[mats.Length]; }

		void Set(int i, Material m, bool owned)
		{
			Material[] a = new Material[Mathf.Max(mats.Length, i + 1)];
			object[] o = new object[a.Length];
			mats.CopyTo(a, 0);
			own.CopyTo(o, 0);
			a[i] = m;
			o[i] = owned ? this : null;
			mats = a;
			own = o;
		}
	}
}
