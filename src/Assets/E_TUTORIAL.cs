/// <summary>
/// Main tutorial steps in order; MAIN_1 is 0 and MAIN_8 is 7.
/// </summary>
public enum E_TUTORIAL
{
	MAIN_1,
	MAIN_2,
	MAIN_3,
	MAIN_4,
	MAIN_5,
	MAIN_6,
	MAIN_7,
	MAIN_8
}
