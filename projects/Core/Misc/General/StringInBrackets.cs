namespace Quaretix.ValleTra.Misc.General
{
	/// <summary>
	/// One part of a text split by StringUtils.DivideByBrackets: the text without its brackets and
	/// the kind of brackets that enclosed it (NoBrackets for plain text).
	/// </summary>
	public class StringInBrackets
	{
		private string _Text;
		private BracketsType _Brackets;

		public StringInBrackets(string Text, BracketsType Brackets)
		{
			_Text = Text;
			_Brackets = Brackets;
		}

		public string Text
		{
			get { return _Text; }
		}

		public BracketsType Brackets
		{
			get { return _Brackets; }
		}
	}
}
