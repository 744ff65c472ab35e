/*
 * Draws weapon swing trails as textured quad strips between pointA and pointB. Each swing gets its
 * own TrailMesh; while on, LateUpdate adds a Bezier-interpolated segment each frame to the newest
 * mesh, using each point's velocity direction as tangent, and OnRenderObject draws every mesh with
 * GL for the camera tagged cameraTag. StopAttack fades the newest mesh and then drops it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Extensions;

public class WeaponTrailRenderer : MonoBehaviour
{
	internal class TrailMesh
	{
		internal class Point
		{
			/// <summary>
			/// a and b are the two edge points of the blade; ta and tb are their tangent
			/// directions.
			/// </summary>
			public Vector3 a, b;
			public Vector3 ta, tb;
			
			public Point(Vector3 av, Vector3 tav, Vector3 bv, Vector3 tbv)
			{
				a = av; b = bv;
				ta = tav; tb = tbv;
			}
		}
		
		public LinkedList<Vector3> vertices;
		public Point last;
		int max;
		int quadsPerFrame;
		
		public float lastTime = -100;
		public Color fadeColor = Color.white;
		
		public TrailMesh (int maxTrailQuads, int quads)
		{
			// One extra pair so the capacity covers the requested quad count; AddVertex caps the
			// list at two vertices a pair.
			maxTrailQuads++;
			vertices = new LinkedList<Vector3>();
			// With length 20 this gives 21 pairs, a cap of 42 vertices.
			max = maxTrailQuads * 2;
			quadsPerFrame = quads;
		}
		
		public void Clear ()
		{
			vertices.Clear ();
		}
		
		void AddVertex (Vector3 a, Vector3 b)
		{
			// Drops the oldest pair when full, so the newest vertices are kept.
			if (vertices.Count >= max)
			{
				vertices.RemoveFirst ();
				vertices.RemoveFirst ();
			}
			vertices.AddLast (a);
			vertices.AddLast (b);
		}
		
		public void AddPoint (Vector3 a, Vector3 ta, Vector3 b, Vector3 tb, Color c)
		{
			if (last != null)
			{
				// Control points sit at 30% of each edge's travel along the tangents, so larger
				// movement bends the curve further.
				float ao = (last.a - a).magnitude * 0.3f;
				float bo = (last.b - b).magnitude * 0.3f;
				float savedPrecision = Bezier.bezierLengthPrecision;
				// The static precision is set to 0 only while these two curves are built, then
				// restored.
				Bezier.bezierLengthPrecision = 0f;
				Bezier ab = new Bezier (last.a, last.a + ao * last.ta, a - ao * ta, a);
				Bezier bb = new Bezier (last.b, last.b + bo * last.tb, b - bo * tb, b);
				Bezier.bezierLengthPrecision = savedPrecision;
				float max = quadsPerFrame;
				// Samples quadsPerFrame points from t = 0 to 1 inclusive, i / 9 for 10 points; the
				// first sample repeats the previous frame's end point.
				for (float i = 0; i < max; i++)
				{
					AddVertex (ab.Evaluate (i / (max - 1)), bb.Evaluate (i / (max - 1)));
				}
			}
			// The first call only stores the point; vertices appear from the second call on.
			last = new Point (a, ta, b, tb);
		}
	}
	
	LinkedList <TrailMesh> trail = new LinkedList<TrailMesh> ();
	
	/// <summary>
	/// TrailRemover waits on this.
	/// </summary>
	public bool empty {get {return trail.Count == 0;}}
	
	VelocityTracker velocityA, velocityB;
	public Transform pointA, pointB;
	public Transform reference;
	
	public Material material;
	
	public string cameraTag = "MainCamera";
	
	
	
	public bool on = true;
	public int length = 20;
	
	public int quadsPerFrame = 10;
	public float fadeTime = 1;
	
	void Start()
	{
		if (on)
			StartAttack ();
		
		velocityA = new VelocityTracker (pointA);
		velocityB = new VelocityTracker (pointB);
	}
	
	public void StartAttack ()
	{
		// A linked swing starts before the last one stopped: that one's mesh fades as if stopped.
		StopAttack ();
	    trail.AddLast (new TrailMesh (length, quadsPerFrame));
		on = true;
	}
	
	public void StopAttack()
	{
		// Only a trail that is on fades its newest mesh; the fade ends by removing that mesh.
		if (on && trail.Count > 0)
		{
			StartCoroutine ("Fade", trail.Last.Value);
		}
		
		on = false;
	}
	
	IEnumerator Fade(TrailMesh t)
	{
	    // Alpha falls from 1 toward 0 over fadeTime before the mesh is removed from the list.
	    Timer timer = new Timer(fadeTime);
	    while (timer)
	    {
	        t.fadeColor.a = 1 - timer.progress;
	        yield return null; 
	    }
		trail.Remove(t);
	}
	
	void OnDisable ()
	{
		// Deactivating the weapon stops its fades: their meshes go with them.
		trail.Clear ();
	}
	
	void OnRenderObject()
	{
		if (Camera.current.tag != cameraTag)
			return;
		
		GL.PushMatrix();
		// Vertices are stored relative to reference's position, so this translation puts them back
		// in world space.
		if (reference)
			GL.MultMatrix (Matrix4x4.TRS (reference.position, Quaternion.identity, Vector3.one));
		for (int i = 0; i < material.passCount; i++)
		{
			material.SetPass (i);
		
		    foreach (TrailMesh m in trail)
		    {
		    	// Fewer than two pairs cannot form a quad.
		    	if (m.vertices.Count < 4)
		    		continue;
		    	
		        GL.Begin (GL.QUADS);
		        float x = 0;
		        // Texture v advances one step per pair: 10 pairs give sep 0.1.
		        float sep = 1 / (m.vertices.Count / 2f);
		        
		        GL.Color (m.fadeColor);
		        
				// Steps one pair at a time and stops when no later pair follows.
				for (LinkedListNode<Vector3> n = m.vertices.First; n.Next.Next != null; n = n.Next.Next)
		        {
			        GL.TexCoord (new Vector2 (0, x)); GL.Vertex (n.Value); // a1
			        GL.TexCoord (new Vector2 (1, x)); GL.Vertex (n.Next.Value); // a2
					 x += sep;
			        GL.TexCoord (new Vector2 (1, x)); GL.Vertex (n.Next.Next.Next.Value); // b2
			        GL.TexCoord (new Vector2 (0, x)); GL.Vertex (n.Next.Next.Value); // b1
		        }
		        GL.End ();
		    }
		}
		GL.PopMatrix();
	}
	
	void LateUpdate ()
	{
		
		if (on && trail.Count > 0)
		{
			Vector3 referencePos = Vector3.zero;
			if (reference)
				referencePos = reference.position;
				
			if (pointB != null)
				trail.Last.Value.AddPoint (pointA.position - referencePos, velocityA.velocity.normalized, pointB.position - referencePos, velocityB.velocity.normalized, Color.white);
		}
	}
}
