namespace Quaretix.ValleTra.Misc.General
{
	/// <summary>
	/// Kind of brackets: () Parenthesis, [] Brackets, {} Braces, &lt;&gt; Chevrons.
	/// </summary>
	public enum BracketsType
	{
		NoBrackets,
		Parenthesis,
		Brackets,
		Braces,
		Chevrons
	}
}
