/*
 * Gives behaviours one place to reach the action components on the same GameObject. Each property
 * fetches its component with GetComponent on first use, caches it, and tries again while the
 * cached value is null.
 */
using UnityEngine;

public class AI_Actions : MonoBehaviour {

	AI_A_FocusOn _focus;
	AI_A_Travel _travel;
	AI_A_Grounding _grounding;
	AI_A_UseItem _useItem;

	public AI_A_FocusOn focus { get { if (_focus == null) _focus = GetComponent<AI_A_FocusOn>(); return _focus; } }
	public AI_A_Travel travel { get { if (_travel == null) _travel = GetComponent<AI_A_Travel>(); return _travel; } }
	public AI_A_Grounding grounding { get { if (_grounding == null) _grounding = GetComponent<AI_A_Grounding>(); return _grounding; } }
	public AI_A_UseItem useItem { get { if (_useItem == null) _useItem = GetComponent<AI_A_UseItem>(); return _useItem; } }
}
