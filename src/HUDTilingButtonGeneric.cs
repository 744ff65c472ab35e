using UnityEngine;

public class HUDTilingButtonGeneric : HUDTilingButton
{
	/// <summary>
	/// Leaves clicks with no effect. Only the base HUDTilingButton behaviour remains.
	/// </summary>
	protected override void OnClick()
	{
		//do nothing. APPARENTLY.
	}
}
