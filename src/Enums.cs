public enum MAP_OPEN
{
	CLOSE,
	OPEN,
	CHECK,
	UNDEFINED,
	/// <summary>
	/// Equals the number of values above, since numbering starts at zero.
	/// </summary>
	COUNT
}
// *************************  MAP STATE  ************************
public enum MAP_STATE
{
	EMPTY, //Default, assume 0
	MINE,
	COUNT
}
// ************************* /MAP STATE  ***********************
