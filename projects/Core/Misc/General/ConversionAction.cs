namespace Quaretix.ValleTra.Misc.General
{
	/// <summary>
	/// What StringUtils.Normalize does with a character of one Unicode category.
	/// </summary>
	public enum ConversionAction
	{
		KeepUnchanged,
		Remove,
		Replace
	}
}
