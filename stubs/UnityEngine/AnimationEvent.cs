// Stand-in for the Unity engine: AnimationEvent, a message a clip sends when its time passes.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public string stringParameter { get; set; } = "";
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public Object objectReferenceParameter { get; set; }
		public string functionName { get; set; }
		public float time { get; set; }
		public SendMessageOptions messageOptions { get; set; } = SendMessageOptions.DontRequireReceiver;
	}
}
