/*
 * Relays this object's collision and trigger callbacks to other GameObjects through SendMessage,
 * with each of the six callbacks switched on by its own flag. The received Collision or Collider
 * is passed on as the message argument.
 */
using UnityEngine;

public class CollisionForwarder : MonoBehaviour {
	
	public bool forwardCollisionEnter  =false;
	public bool forwardCollisionStay   =false;
	public bool forwardCollisionExit   =false;
	
	public bool forwardTriggerEnter    =false;
	public bool forwardTriggerStay     =false;
	public bool forwardTriggerExit     =false;
	
	/// <summary>
	/// Every listed object gets the message in array order; an empty array forwards nothing.
	/// </summary>
	public GameObject[] forwardTo      =new GameObject[0];
	
	/// <summary>
	/// With RequireReceiver, a target lacking a matching method makes Unity log an error.
	/// </summary>
	public SendMessageOptions mode     =SendMessageOptions.RequireReceiver;
	
	void OnCollisionEnter(Collision c)
	{
		if (forwardCollisionEnter)
		{
			foreach(GameObject obj in forwardTo)
			{
				obj.SendMessage("OnCollisionEnter", c, mode);
			}
		}
	}
	
	void OnCollisionStay(Collision c)
	{
		if (forwardCollisionStay)
		{
			foreach(GameObject obj in forwardTo)
			{
				obj.SendMessage("OnCollisionStay", c, mode);
			}
		}
	}
	
	void OnCollisionExit(Collision c)
	{
		if (forwardCollisionExit)
		{
			foreach(GameObject obj in forwardTo)
			{
				obj.SendMessage("OnCollisionExit", c, mode);
			}
		}
	}
	
	
	void OnTriggerEnter(Collider c)
	{
		if (forwardTriggerEnter)
		{
			foreach(GameObject obj in forwardTo)
			{
				obj.SendMessage("OnTriggerEnter", c, mode);
			}
		}
	}
	
	void OnTriggerStay(Collider c)
	{
		if (forwardTriggerStay)
		{
			foreach(GameObject obj in forwardTo)
			{
				obj.SendMessage("OnTriggerStay", c, mode);
			}
		}
	}
	
	void OnTriggerExit(Collider c)
	{
		if (forwardTriggerExit)
		{
			foreach(GameObject obj in forwardTo)
			{
				obj.SendMessage("OnTriggerExit", c, mode);
			}
		}
	}
	
}
