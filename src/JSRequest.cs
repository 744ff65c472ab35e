/*
 * Runs a JavaScript snippet in the hosting page and waits for its reply. DoHandle creates a
 * receiver object under a persistent grouping object, evaluates the script from CreateRequest and
 * yields until OnResponse or Cancel clears waiting. It then hands the stored response to
 * ParseResponse. Subclasses put the receiver's name into their script so the page can answer
 * through it.
 */
using System.Collections;
using UnityEngine;

public abstract class JSRequest<T> : Request<T>
{
	private static int lastId;

	protected GameObject gameObject;

	private JSReceiver receiver;

	private bool waiting;

	private int _id = -1;

	private static GameObject _groupingObject = null;

	public bool autoDestroy = true;

	public static GameObject groupingObject
	{
		get
		{
			// Static fields belong to each closed generic type, so every T gets its own
			// "JavaScript Requests" object.
			if (JSRequest<T>._groupingObject == null)
			{
				JSRequest<T>._groupingObject = new GameObject("JavaScript Requests");
				Object.DontDestroyOnLoad(JSRequest<T>._groupingObject);
			}
			return JSRequest<T>._groupingObject;
		}
	}

	private int id
	{
		get
		{
			if (_id < 0)
			{
				// Each request takes a new id once. The counter is kept per result type, so the
				// receiver's name joins the type to the id to stay distinct.
				_id = lastId++;
			}
			return _id;
		}
	}

	public string response { get; private set; }

	public bool cancelled { get; private set; }

	protected abstract string CreateRequest();

	protected abstract T ParseResponse(string message);

	protected sealed override IEnumerator DoHandle()
	{
		waiting = true;
		cancelled = false;
		gameObject = new GameObject("JSRequest_" + Support.GetHash(typeof(T).FullName + id));
		gameObject.transform.parent = groupingObject.transform;
		receiver = gameObject.AddComponent<JSReceiver>();
		receiver.SetCallback(OnResponse);
		Object.DontDestroyOnLoad(gameObject);
		// CreateRequest runs only after the receiver object exists, because subclasses read
		// gameObject.name to build the script.
		string script = CreateRequest();
		Application.ExternalEval(script);
		while (waiting)
		{
			yield return null;
		}
		result = ParseResponse(response);
		if (autoDestroy)
		{
			// With autoDestroy off, the receiver object stays alive after the result is parsed.
			Object.Destroy(gameObject);
		}
	}

	public void Cancel()
	{
		cancelled = true;
		OnCancel();
		// Cancelling completes the wait with an empty string, so ParseResponse must cope with "".
		OnResponse(string.Empty);
	}

	public void OnResponse(string message)
	{
		response = message;
		waiting = false;
	}

	protected virtual void OnCancel()
	{
	}
}
