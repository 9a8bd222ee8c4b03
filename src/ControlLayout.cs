/// <summary>
/// Five named screen control layouts, numbered from 0 in declaration order.
/// </summary>
public enum ControlLayout
{
	Split,
	Side_By_Side,
	Bottom,
	Stacked,
	DevsChoice
}
