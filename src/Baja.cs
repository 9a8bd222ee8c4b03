/// <summary>
/// Eight named values numbered 1 to 8, starting at 1 instead of the default 0.
/// </summary>
public enum Baja
{
	Baja_1 = 1,
	Baja_2 = 2,
	Baja_3 = 3,
	Baja_4 = 4,
	Baja_5 = 5,
	Baja_6 = 6,
	Baja_7 = 7,
	Baja_8 = 8
}
