/*
 * Holds a binding button's state: bound, listening or missing.
 */
using UnityEngine;

public class UIButtonBinding : MonoBehaviour
{
	public enum BindingState
	{
		Bound,
		Listening,
		Missing
	}

	public BindingState bindingState;
}
