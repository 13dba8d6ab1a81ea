using System;
using System.Collections.Generic;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.Misc.Exceptions;

namespace Quaretix.ValleTra.BusinessLayer
{
    public class GlobalSettSectionAttributes : BaseAttributes
    {
        public int IDGlobalSettSection = int.MinValue;
        public string SectionCode = string.Empty;

        public override int GetPrimaryKey() { return IDGlobalSettSection; }
        public override void SetPrimaryKey(int Value) { IDGlobalSettSection = Value; }
    }

    /// <summary>
    /// A section of global settings: values by subsection and key. Values set are saved with the
    /// section, their subsections created as needed.
    /// </summary>
    public class GlobalSettSection : BaseBusinessObject
    {
        private GlobalSettSectionAttributes _Attributes = new GlobalSettSectionAttributes();
        private List<GlobalSettSubSection> _SubSections = new List<GlobalSettSubSection>();
        private List<GlobalSettValue> _Values = new List<GlobalSettValue>();

        public GlobalSettSection(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        /// <summary>
        /// The stored section of this code, or a new one.
        /// </summary>
        public GlobalSettSection(BusinessCore inBusinessCore, string SectionCode)
            : base(inBusinessCore)
        {
            LoadByForeignKeys(new string[] { "SectionCode" }, new object[] { SectionCode });
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDGlobalSettSection { get { return _Attributes.IDGlobalSettSection; } }

        public string SectionCode
        {
            get { CheckAttributes("SectionCode"); return _Attributes.SectionCode; }
        }

        /// <summary>
        /// The typed value of the key, or null when it is not set.
        /// </summary>
        public object FindValue(string SubSection, string Key)
        {
            try
            {
                // Reads the store through a fresh object, not through _Values, so a value set but
                // not yet saved is not found here. A missing key gives null instead of
                // EdbItmNotExists.
                return new GlobalSettValue(_BusinessCore, SectionCode, SubSection, Key).GetSettValue();
            }
            catch (EdbItmNotExists)
            {
                return null;
            }
        }

        public void SetValue(string SubSection, string Key, object Value)
        {
            // One subsection object per code within this section object, so keys of the same
            // subsection share it and it is saved once.
            GlobalSettSubSection subSection = _SubSections.Find(s => s.SubSectionCode == SubSection);
            if (subSection == null)
            {
                subSection = new GlobalSettSubSection(_BusinessCore, this, SubSection);
                _SubSections.Add(subSection);
            }
            // The value must belong to the same subsection object; one key name may appear in
            // several subsections.
            GlobalSettValue value = _Values.Find(v => v.KeyName == Key && v.GlobalSettSubSection == subSection);
            if (value == null)
            {
                value = new GlobalSettValue(_BusinessCore, subSection, Key);
                _Values.Add(value);
            }
            // The runtime type's full name is recorded with the value; a null Value throws here.
            value.ValueType = Value.GetType().FullName;
            value.Value = value.SetValue(Value);
        }

        public override void Save(bool CheckVersion)
        {
            // The section is saved first so its key exists for the subsections, and the
            // subsections are saved before the values that belong to them.
            base.Save(CheckVersion);
            foreach (GlobalSettSubSection subSection in _SubSections)
            {
                // Each subsection gets the section's key, which is known only after the save
                // above.
                subSection.SetForeignKey(Config.PrimaryKey, PrimaryKey);
                subSection.Save(CheckVersion);
            }
            foreach (GlobalSettValue value in _Values)
            {
                value.GlobalSettSubSection = value.GlobalSettSubSection;
                value.Save(CheckVersion);
            }
        }
    }

    public class GlobalSettSubSectionAttributes : BaseAttributes
    {
        public int IDGlobalSettSubSection = int.MinValue;
        public int IDGlobalSettSection = int.MinValue;
        public string SubSectionCode = string.Empty;

        public override int GetPrimaryKey() { return IDGlobalSettSubSection; }
        public override void SetPrimaryKey(int Value) { IDGlobalSettSubSection = Value; }
    }

    public class GlobalSettSubSection : BaseBusinessObject
    {
        private GlobalSettSubSectionAttributes _Attributes = new GlobalSettSubSectionAttributes();
        private GlobalSettSection _GlobalSettSection;

        public GlobalSettSubSection(BusinessCore inBusinessCore, int PrimaryKey) : base(inBusinessCore, PrimaryKey) { }

        /// <summary>
        /// The stored subsection of this code in the section, or a new one.
        /// </summary>
        internal GlobalSettSubSection(BusinessCore inBusinessCore, GlobalSettSection Section, string SubSectionCode)
            : base(inBusinessCore)
        {
            LoadByForeignKeys(new string[] { "IDGlobalSettSection", "SubSectionCode" }, new object[] { Section.IDGlobalSettSection, SubSectionCode });
            _GlobalSettSection = Section;
        }

        protected override BaseAttributes Attributes { get { return _Attributes; } }

        public int IDGlobalSettSubSection { get { return _Attributes.IDGlobalSettSubSection; } }

        public string SubSectionCode
        {
            get { CheckAttributes("SubSectionCode"); return _Attributes.SubSectionCode; }
        }

        public GlobalSettSection GlobalSettSection
        {
            get
            {
                CheckAttributes("IDGlobalSettSection");
                return _GlobalSettSection = (GlobalSettSection)GetPropertyValue("GlobalSettSection", _GlobalSettSection, _Attributes.IDGlobalSettSection);
            }
        }
    }
}
