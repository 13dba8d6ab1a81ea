namespace Quaretix.ValleTra.Misc.General
{
	/// <summary>
	/// Case that NormalizationOptions.CaseConversion applies to letters.
	/// </summary>
	public enum CharactersCase
	{
		Uppercase,
		Lowercase
	}
}
