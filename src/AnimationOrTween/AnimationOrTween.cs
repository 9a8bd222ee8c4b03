using UnityEngine;

namespace AnimationOrTween
{
	/// <summary>
	/// When to trigger events
	/// </summary>

	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}

	/// <summary>
	/// Direction the playback should occur
	/// </summary>
	public enum Direction
	{
		Reverse = -1,	/**< Play backwards */
		Toggle = 0,		/**< Play in the opposite direction that it is currently playing */
		Forward = 1		/**< Play forward */
	}

	/// <summary>
	/// Whether to enable or disable the specified object when the action is performed
	/// </summary>
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Whether the target object should be disabled when the action is performed
	/// </summary>
	public enum DisableCondition
	{
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
