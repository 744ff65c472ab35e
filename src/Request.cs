/*
 * Base for asynchronous requests. Start runs the subclass's DoHandle as a coroutine through
 * Coroutines.Run and sets finished afterwards, so a caller can yield on the returned Coroutine and
 * then read result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;

//Generic async request
public abstract class Request<T>
{
	
	protected Request() {}
	

	#region Internals

	int _seed = -1;
	
	public T result { get; protected set; }
	public bool finished { get; private set; }
	
	protected int seed
	{
		get
		{
			if (_seed < 0)
			{
				// Picked once per request, between 0 and 1,000,000, and reused on later reads.
				_seed = Mathf.RoundToInt(UnityEngine.Random.value * 1E6F);
			}
			
			return _seed;
		}
	}
	
	#endregion	


	//Actually start the handling of the request
	public Coroutine Start() { return Coroutines.Run( StartImpl() ); }
	
	//No need to override this
	IEnumerator StartImpl()
	{
		yield return Coroutines.Run( DoHandle() );
		finished = true;
	}
	
	protected abstract IEnumerator DoHandle();
	
	
	#region Common utilities

	protected static string GetSignature(params object[] fields)
	{
		StringBuilder builder = new StringBuilder();
		foreach (object o in fields)
		{
			builder.Append( o.ToString() );
		}
		
		return Support.GetHash( builder.ToString() );
	}

	protected static string JoinInts(IEnumerable ints)
	{
		StringBuilder builder = new StringBuilder();
		
		foreach (int i in ints)
		{
			builder.Append(i.ToString()).Append(',');
		}
		
		int len = builder.Length;
		// Drops the trailing comma: [3, 4] becomes "3,4", and an empty list gives "".
		if (len > 1) { builder.Remove(len - 1, 1); }
		
		return builder.ToString();
	}
	
	protected static int[] ParseInts(string str)
	{
		// Empty entries are skipped, so "1,,2" gives [1, 2]; a non-numeric entry makes int.Parse
		// throw.
		string[] words = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

		int size = words.Length;
		int[] ints = new int[size];

		for (int i = 0; i < size; i++)
		{
			ints[i] = int.Parse(words[i]);
		}

		return ints;
	}
	
	#endregion

}
