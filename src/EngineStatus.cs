/// <summary>
/// Pairs an engine speed with whether the throttle is down; as a struct, it is copied on
/// assignment.
/// </summary>
public struct EngineStatus
{
	public float rpm;

	public bool isThrottleDown;
}
