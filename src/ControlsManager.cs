/// <summary>
/// Stores the chosen handedness and control layout in static fields behind plain get/set
/// properties, with no validation.
/// </summary>
public static class ControlsManager
{
	private static Handedness handedness;
	public static Handedness Handedness
	{
		get
		{
			return handedness;
		}
		set
		{
			handedness = value;
		}
	}
	
	private static ControlLayout controlLayout;
	public static ControlLayout ControlLayout
	{
		get
		{
			return controlLayout;
		}
		set
		{
			controlLayout = value;
		}
	}
}
