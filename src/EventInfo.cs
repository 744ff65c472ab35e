using System;
using System.Collections.Generic;

/// <summary>
/// A list of handlers. Invoke calls a copy of the list, so a handler may unsubscribe while it runs.
/// </summary>
public class EventInfo {
	List<Action> handlers = new List<Action>();

	public void Subscribe(Action a) {
		handlers.Add(a);
	}

	public void Unsubscribe(Action a) {
		handlers.Remove(a);
	}

	public void Invoke() {
		foreach (Action a in handlers.ToArray()) a();
	}
}

public class EventInfo<T> {
	List<Action<T>> handlers = new List<Action<T>>();

	public void Subscribe(Action<T> a) {
		handlers.Add(a);
	}

	public void Unsubscribe(Action<T> a) {
		handlers.Remove(a);
	}

	public void Invoke(T arg) {
		foreach (Action<T> a in handlers.ToArray()) a(arg);
	}

	public void Clear() {
		handlers.Clear();
	}
}

public class EventInfo<T, U> {
	List<Action<T, U>> handlers = new List<Action<T, U>>();

	public void Subscribe(Action<T, U> a) {
		handlers.Add(a);
	}

	public void Unsubscribe(Action<T, U> a) {
		handlers.Remove(a);
	}

	public void Invoke(T arg1, U arg2) {
		foreach (Action<T, U> a in handlers.ToArray()) a(arg1, arg2);
	}
}
