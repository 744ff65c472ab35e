/*
 * Implements DoHandle for WWW requests: the subclass builds the request, the response text or
 * error is logged, and ParseResponse always runs, receiving an empty string when the request
 * failed.
 */
using System.Collections;
using UnityEngine;

//Generic WWW request
public abstract class WWWRequest<T> : Request<T>
{
	
	protected WWWRequest() {}
	
	WWW request;
	
	public string response { get; private set; }
	
	protected sealed override IEnumerator DoHandle()
	{
		response = string.Empty;
		
		request = CreateRequest();
		
		yield return request;
		
		if (string.IsNullOrEmpty(request.error))
		{
			response = request.text;
			Log(response);
		}
		else
		{
			Log(request.error);
		}
		
		result = ParseResponse(response);
	}
	
	protected abstract WWW CreateRequest();
	
	protected abstract T ParseResponse(string message);
	
	
	void Log(string text)
	{
		Debug.Log( string.Format("[WWW] {0}:\n{1}", request.url, text) );
	}
}
