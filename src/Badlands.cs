/// <summary>
/// Six named values numbered 1 to 6, starting at 1 instead of the default 0.
/// </summary>
public enum Badlands
{
	Badlands_1 = 1,
	Badlands_2 = 2,
	Badlands_3 = 3,
	Badlands_4 = 4,
	Badlands_5 = 5,
	Badlands_6 = 6
}
