/*
 * Marks one end of a moving platform path and holds its snappers, with four slots by default.
 */
using UnityEngine;

public class MovingPlatformPoint : MonoBehaviour
{
	public	MovingPlatformSnapper[]		snappers		= new MovingPlatformSnapper[4];
}
