using UnityEngine;

/// <summary>
/// A named screen rectangle in GUI pixels (top-left origin), optionally split into a grid of
/// columns and rows. On a resolution change Master2D moves it to the new screen through aspect.
/// </summary>
public class Element2D : MonoBehaviour
{
	public string identifier;
	public Rect rect;
	public int columns = 1;
	public int rows = 1;
	public Texture2D image;
	public Aspect aspect = new Aspect();
}
