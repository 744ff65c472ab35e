using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The settings AnimationProperties keeps for one clip: its fade-in (a fraction of the clip's
/// length) and its speed, scaled by a run-time multiplier.
/// </summary>
[System.Serializable]
public class AnimationEntry {
	public string name;
	public float fadeInTime = 0.1f;
	public float speed = 1;
	[System.NonSerialized]
	public AnimationProperties props;

	[SerializeField]
	float _speedMultiplier = 1;
	/// <summary>
	/// Setting it applies the new speed to the clip at once.
	/// </summary>
	public float speedMultiplier {
		get {
			return _speedMultiplier;
		}
		set {
			_speedMultiplier = value;
			Apply();
		}
	}

	public AnimationEntry(string name, AnimationProperties props) {
		this.name = name;
		this.props = props;
	}

	public AnimationEntry(AnimationEntry other, AnimationProperties props) {
		name = other.name;
		fadeInTime = other.fadeInTime;
		speed = other.speed;
		_speedMultiplier = other._speedMultiplier;
		this.props = props;
	}

	public void Apply() {
		props.anim[name].speed = speed * _speedMultiplier;
	}

	/// <summary>
	/// One entry per clip of the properties' Animation; a clip listed in previous keeps its settings.
	/// </summary>
	public static List<AnimationEntry> GetList(AnimationProperties props, List<AnimationEntry> previous) {
		List<AnimationEntry> list = new List<AnimationEntry>();
		foreach (AnimationState state in props.anim) {
			AnimationEntry old = (previous == null) ? null : previous.Find(e => e.name == state.name);
			list.Add(old != null ? new AnimationEntry(old, props) : new AnimationEntry(state.name, props));
		}
		return list;
	}
}
