/*
 * Receives SendMessage calls from page JavaScript under ResponseFunction's name and passes the
 * message to the callback; with no callback the message is dropped.
 */
using UnityEngine;

public class JSReceiver : MonoBehaviour
{
	public delegate void Callback(string result);

	public static readonly string ResponseFunction = "OnJSResponse";

	protected Callback callback;

	public void SetCallback(Callback function)
	{
		callback = function;
	}

	public void OnJSResponse(string message)
	{
		if (callback != null)
		{
			callback(message);
		}
	}
}
