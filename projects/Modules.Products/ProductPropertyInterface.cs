/*
 * Two interfaces with identical members: a settable codebook edit reference, a read-only property
 * type, and a parameterless ShowData method.
 */
namespace Quaretix.ValleTra.Designer.Modules
{
	using Quaretix.ValleTra.BusinessLayer;

    public interface IProductPropertyInterface
    {
	    ProductsCodebookEdit	CodebookEdit	{ get; set; }
        EnumPropertyType	    PropertyType	{ get; }

        void ShowData();
    }

	/// <summary>
	/// Unrelated to the interface above despite identical members, so implementing one does not
	/// satisfy the other.
	/// </summary>
	public interface IProductSelectablePropertyInterface
	{
        ProductsCodebookEdit CodebookEdit { get; set; }
		EnumPropertyType PropertyType { get; }

		void ShowData();
	}
}
