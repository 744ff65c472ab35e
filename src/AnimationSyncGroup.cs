/*
 * Acts as a barrier for AnimationScript instances. Scripts subscribe to named groups in Start, and
 * each calls SyncToGroup when it reaches a Sync event. Once every member of a group is waiting,
 * all members receive Synced and the waiting list is cleared, so the group can be used again.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationSyncGroup : MonoBehaviour {

	
	private class SyncGroup {
		private List<AnimationScript> members = new List<AnimationScript>();
		private List<AnimationScript> membersWaiting = new List<AnimationScript>();
		
		public void Add(AnimationScript s) {
			if(!members.Contains(s)) {
				members.Add(s);	
			}
		}
		
		public bool AddToSync(AnimationScript s) {
			if(members.Contains(s) && !membersWaiting.Contains(s)) {
				membersWaiting.Add(s);
			}
			// A script counts once however often it calls in; e.g. with 3 members, done turns true
			// on the third distinct caller.
			return done;
		}
		
		public void SendMessage(string message) {
			foreach(AnimationScript s in members) {
				s.Synced(message);
			}			
		}
		
		public void Reset() {
			membersWaiting.Clear();
		}
		
		public bool done {
			get {return members.Count == membersWaiting.Count;}
		}
	}
	
	private Dictionary <string, SyncGroup> groups = new Dictionary <string, SyncGroup>();
	
	public void SubscribeToGroup(string groupName, AnimationScript script) {
		if(!groups.ContainsKey(groupName)) {
			groups.Add(groupName, new SyncGroup());
		}
		groups[groupName].Add(script);
	}
	
	public void SyncToGroup(string groupName, AnimationScript s) {
		// The group must have been created by SubscribeToGroup; the dictionary indexer throws for
		// an unknown name.
		SyncGroup group = groups[groupName];
		if(group.AddToSync(s)) {
			//send message
			group.SendMessage(groupName);
			group.Reset();
		}		
	}
}
