using System;
using UnityEngine;

/// <summary>
/// Class used to calculate the average value of an array
/// </summary>
/// <typeparam name="T"></typeparam>
public class AverageList<T> where T : struct {

	/// <summary>
	/// This is a fixed-size ring. The average always divides by the full length, so unwritten slots
	/// count as the default value: with length 4 and default 0, adding 8 gives 2.
	/// </summary>
	T[] elements;
	int next;
	public AverageList(int lenght)  : this(lenght, new T()) {
		
	}

	public AverageList(int lenght, T defaultVal) {
		elements = new T[lenght];
		for (int i = 0; i < lenght; i++) {
			elements[i] = defaultVal;
		}
	}

	public void AddValue(T val) {
		elements[next] = val;
		// Wraps around so that the oldest value is overwritten.
		next = (next + 1) % elements.Length;
	}

	/// <summary>
	/// Only int, float and Vector3 are supported; any other type throws.
	/// </summary>
	public T GetAverageValue() {
		if (IsType<int>()) {
			int total = 0;
			ExecuteOnElements(t=> {
				total += toType<int>(t);
			});
			// Integer division truncates, so a total of 7 over 2 gives 3.
			return (T)(object)(total / elements.Length);
		} else if (IsType<float>()) {
			float total = 0;
			ExecuteOnElements(t => {
				total += toType<float>(t);
			});
			return (T)(object)(total / elements.Length);
		} else if (IsType<Vector3>()) {
			Vector3 total = Vector3.zero;
			ExecuteOnElements(t => {
				total += toType<Vector3>(t);
			});
			return (T)(object)(total / elements.Length);
		}
		throw new Exception(string.Format("{0} is a not supported type, to add support see code comment", typeof(T).Name));
		/* 
		 * To add support for other types, you need to add an else if block
		 * and you need to cast the type to the new type
		 * also, as with all types where don't own the class, you'll need to
		 * wrap the object in brackets before you cast it to T.
		 */
	}

	T1 toType<T1>(T val) {
		return (T1)Convert.ChangeType(val, typeof(T1));
	}

	bool IsType<T1>() {
		return typeof(T) == typeof(T1);
	}

	void ExecuteOnElements(Action<T> action) {
		foreach (var element in elements) {
			action(element);
		}
	}
}
