/*
 * Editor marker only: when selected, it draws a translucent red sphere of radius 0.3 and a
 * one-unit red line along its forward axis.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MovingPlatformSnapper : MonoBehaviour
{	
	private void OnDrawGizmosSelected()
   	{
		Gizmos.color = new Color(1, 0, 0, 0.5f);
		Gizmos.DrawSphere(transform.position, 0.3f);
		Gizmos.color = new Color(1, 0, 0, 1);
		Gizmos.DrawLine(transform.position, transform.position + transform.forward);
	}
}
