/*
 * Finds the navigation polygon under the object's position and overrides that polygon's
 * blockLayers bitmask to block it at Start. Unblock restores the mask saved before that first
 * block. After either change, a restarted coroutine waits one frame and then broadcasts
 * OnNavMeshUpdated to each navigator's game object. In the editor, the used edges of a blocked
 * polygon are drawn as lines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BlockNavMeshPolygon : MonoBehaviour 
{
    private NavigationPolygon _poly;

    /// <summary>
    /// Read in Start before the first Block, so Unblock restores the polygon's own earlier value.
    /// </summary>
    private int originalLayers;
    /// <summary>
    /// Entries are OR'd together as bit patterns, so 1 and 2 give the mask 3.
    /// </summary>
    public int[] blockLayers = new int[]{1, 2};

    private bool blocked = true;

    private NavigationPolygon poly
    {
        get
        {
            if (_poly == null)
            {
                _poly = NavigationMesh.FindPolygonForPoint(transform.position);
            }
            return _poly;
        }
    }

	void Start () {
		originalLayers = poly.blockLayers;

        Block();
	}

    public void Unblock()
    {
        poly.blockLayers = originalLayers;
        NotifyNavigators();
        blocked = false;
    }

    public void Block()
    {
        if (blockLayers.Length <= 0) return;

        // Starting from the first entry gives the same result as starting from zero, because
        // OR-ing it in again changes nothing; an empty array leaves the polygon unchanged.
        int blockPattern = blockLayers[0];
        foreach(int layer in blockLayers)
        {
            blockPattern |= layer;
        }
        poly.blockLayers = blockPattern;
        NotifyNavigators();
        blocked = true;
    }

    void NotifyNavigators()
    {
        // Stopping the pending coroutine first means several Block or Unblock calls in one frame
        // lead to a single notification.
        StopCoroutine("DoNotify");
        StartCoroutine("DoNotify");
    }

    IEnumerator DoNotify()
    {
        // The one-frame wait is what lets the restart in NotifyNavigators merge calls made during
        // the same frame.
        yield return null;
        List<INavigationEntity> allNavigators = NavigationMesh.GetAllNavigators();
        if (allNavigators.Count > 0)
        {
            foreach (INavigationEntity navi in allNavigators)
            {
                GameObject go = navi.connectedGameObject;
                if (go != null)
                    go.BroadcastMessage("OnNavMeshUpdated", _poly, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    void OnDrawGizmos()
    {
        if (poly == null || !blocked) return;
        List<PolygonEdge> publicEdges = new List<PolygonEdge>();
        for (int edge = 0; edge < poly.privateEdges.Count; edge++)
        {
            PolygonEdge pubEdge = poly.GetEdge(edge);
            publicEdges.Add(pubEdge);
        }
        foreach (PolygonEdge edge in publicEdges)
        {
            if (edge.used)
            {
                Gizmos.DrawLine(edge.from.position, edge.to.position);
            }
        }
    }
}
