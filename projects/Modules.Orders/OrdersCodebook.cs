using System;
using Quaretix.ValleTra.BusinessLayer;
using Quaretix.ValleTra.Designer.Codebooks;

namespace Quaretix.ValleTra.Designer.Modules.Orders
{
    /// <summary>
    /// The codebook a codebook class derives from (for a codebook made from another).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class BaseClassTypeAttribute : Attribute
    {
        public BaseClassTypeAttribute(Type baseClassType)
        {
        }
    }

    /// <summary>
    /// The shop's orders; the grid is named after the codebook class.
    /// </summary>
    public class OrdersCodebook : BaseCodebook
    {
        public virtual string WindowCaption
        {
            get { return Infrastructure.LanguageManager.GetString(StringId.WINCAPTION_Orders); }
        }

        public override string ModalWindowCaption
        {
            get { return WindowCaption; }
        }

        public override void PrepareGUI()
        {
            HeaderText = WindowCaption;
        }
    }

    internal static class StringId
    {
        public const int WINCAPTION_Orders = 5100;
        public const int WINCAION_AccountOrders = 5101;
    }
}
