using System;
using System.Collections.Generic;

namespace Quaretix.ValleTra.Designer
{
    /// <summary>
    /// Trida reprezentujici tabulkovy constraint pouzivany ve filtrovani dat
    /// </summary>
    public class Constraint
    {
        private int id;
        private Guid moduleID = Guid.Empty;
        private string constraint = string.Empty;
        private string constraintDescription = string.Empty;
        /// <summary>
        /// Null until assigned.
        /// </summary>
        private Type dataType;
        /// <summary>
        /// PossibleValues and PossibleValuesDescription are parallel lists. The description at
        /// index i is shown for the value at index i, and StringValues maps between them by index,
        /// so both must keep the same length and order.
        /// </summary>
        private List<object> possibleValues = new List<object>();
        private List<string> possibleValuesDescription = new List<string>();
        /// <summary>
        /// ID constraintu
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// ID modulu ke kteremu constraint patri
        /// </summary>
        public Guid ModuleID
        {
            get { return moduleID; }
            set { moduleID = value; }
        }

        /// <summary>
        /// Jmeno constraintu
        /// </summary>
        public string ConstraintName
        {
            // Filter.ApplyFilter resolves this name in the core configuration, so it must match a
            // name there.
            get { return constraint; }
            set { constraint = value; }
        }

        /// <summary>
        /// Popis constraintu
        /// </summary>
        public string ConstraintDescription
        {
            get { return constraintDescription; }
            set { constraintDescription = value; }
        }

        /// <summary>
        /// Datovy typ ulozeny v tomto constraintu
        /// </summary>
        public Type DataType
        {
            get { return dataType; }
            set { dataType = value; }
        }

        /// <summary>
        /// Kolekce pevne zadanych hodnot pro uzivatelsky vyber ve filtru
        /// </summary>
        public List<object> PossibleValues
        {
            // Getter only; callers fill the list in place.
            get { return possibleValues; }
        }

        /// <summary>
        /// Kolekce prezentacni pro uzivatelsky vyber ve filtru
        /// </summary>
        public List<string> PossibleValuesDescription
        {
            get { return possibleValuesDescription; }
        }
    }
}
