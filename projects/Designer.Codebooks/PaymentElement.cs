/*
 * Holds one named value for the designer's codebooks, with a display name, the value's Type and
 * three flags, all read and written through plain properties. Nothing is validated, and the stored
 * value is never checked against the stored Type.
 */
using System;

namespace Quaretix.ValleTra.Designer.Codebooks
{
    public class PaymentElement
    {
        #region Member variables

        private String valueName;
        private String valueFriendlyName;
        private Object value;
        private Type valueType;
        /// <summary>
        /// Each flag starts false; the constructor can set only this one.
        /// </summary>
        private Boolean button = false;
        private Boolean editPossible = false;
        private Boolean readOnly = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Leaves the names, value and Type null and every flag false.
        /// </summary>
        public PaymentElement()
        {
        }

        /// <summary>
        /// EditPossible and ReadOnly stay false here and must be set through their properties
        /// afterwards.
        /// </summary>
        public PaymentElement(String valueName, String valueFriendlyName, Object value,
            Type valueType, Boolean button)
        {
            this.valueName = valueName;
            this.valueFriendlyName = valueFriendlyName;
            this.value = value;
            this.valueType = valueType;
            this.button = button;
        }

        #endregion

        #region Properties

        public String ValueName
        {
            get
            {
                return valueName;
            }
            set
            {
                valueName = value;
            }
        }

        public String ValueFriendlyName
        {
            get
            {
                return valueFriendlyName;
            }
            set
            {
                valueFriendlyName = value;
            }
        }

        public Object Value
        {
            get
            {
                return value;
            }
            set
            {
                // The field has the same name as the setter's implicit parameter, so the `this.`
                // prefix is needed to assign the field.
                this.value = value;
            }
        }

        public Type ValueType
        {
            get { return valueType; }
            set { valueType = value; }
        }

        public Boolean EditPossible
        {
            get { return editPossible; }
            set { editPossible = value; }
        }

        public Boolean ReadOnly
        {
            get { return readOnly; }
            set { readOnly = value; }
        }

        public bool Button
        {
            get { return button; }
            set { button = value; }
        }

        #endregion
    }
}
