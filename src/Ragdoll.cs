using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Makes ragdolls that start in the pose of the character they replace.
/// </summary>
public static class Ragdoll {
	public static Coroutine CreateAlignedRagdoll(GameObject original, GameObject ragdollPrefab, RagdollReturner returner) {
		return CreateAlignedRagdoll(original, ragdollPrefab, null, returner);
	}

	public static Coroutine CreateAlignedRagdoll(GameObject original, GameObject ragdollPrefab, Transform parent, RagdollReturner returner) {
		return Coroutines.Run(Create(original, ragdollPrefab, parent, returner));
	}

	/// <summary>
	/// Every bone of the ragdoll takes the world pose of the source's bone with the same name.
	/// </summary>
	static IEnumerator Create(GameObject original, GameObject ragdollPrefab, Transform parent, RagdollReturner returner) {
		Transform source = original.transform;
		GameObject ragdoll = (GameObject)Object.Instantiate(ragdollPrefab, source.position, source.rotation);
		ragdoll.transform.parent = parent;

		Dictionary<string, Transform> bones = new Dictionary<string, Transform>();
		foreach (Transform bone in source.GetComponentsInChildren<Transform>()) {
			if (!bones.ContainsKey(bone.name)) {
				bones.Add(bone.name, bone);
			}
		}
		foreach (Transform bone in ragdoll.GetComponentsInChildren<Transform>()) {
			Transform match;
			if (bone != ragdoll.transform && bones.TryGetValue(bone.name, out match)) {
				bone.position = match.position;
				bone.rotation = match.rotation;
			}
		}

		// Handed back once its Start has run, which the engine does before the next frame.
		yield return null;
		returner.ragdoll = ragdoll;
	}
}
