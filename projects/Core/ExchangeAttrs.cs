using System;

namespace Quaretix.ValleTra.BusinessLayer
{
    /// <summary>
    /// Used for exchange of objects. Says that property is exchangeable and also on exchange stage
    /// tells about interrelationships witch other types regulates order of exchange.
    /// </summary>
    public class ExchangeAttrs : System.Attribute
    {
        private bool _ExchangeEnabled;
        /// <summary>
        /// Is exchangeble  - this MUST be true to allow exchange property.
        /// Whole attribute missing or setting this attribute to false disable exchange for property
        /// </summary>
        public bool ExchangeEnabled { get { return _ExchangeEnabled; } }

        private string _ParentProp = string.Empty;
        /// <summary>
        /// This attribute is used when dependant data should be loaded before parent data exists.
        /// Exchange on parent create object and its save. Then dependant object is loaded and 
        /// assigned to parent befor parent save.
        /// </summary>
        public string ParentProp { get { return _ParentProp; } }

        private bool _IsDependant = false;
        /// <summary>
        /// This attribut is used when parent C is loaded first and depdandant D second but C related data in D
        /// should be exchanged from parent 
        /// </summary>
        public bool IsDependant { get { return _IsDependant; } }

        private string _OwnerProperty = string.Empty;
        /// <summary>
        /// This attribute is used in related collections on reverse side (if it used on the parent end,
        /// it has no sense - atribute is defined where property is - collection because export orders objects and than properties.
        /// With this attribute we can say that if parents Type is %CURRENTTYPE%, it have different 
        /// classification for own export and for export from collection like:
        /// Country upon city - this attribute define reversed relation but is on the Country property City - 
        /// relation must be complete defined on CIty propertz and also there with exchangeAttr attribut.
        /// </summary>
        public string OwnerProperty { get { return _OwnerProperty; } set { _OwnerProperty = value; } }


        private bool _ExportableISObject = false;
        /// <summary>
        /// This attribute is used to disable redundnace export, as ISObject has own property
        /// to export. This is to export through other property of some parent.
        /// </summary>
        public bool ExportableISObject { get { return _ExportableISObject; } set { _ExportableISObject = value; } }

        /// <summary>
        /// Used for standard properties of every object (class property, ID....)
        /// </summary>
        /// <param name="exchangeEnabled"></param>
        public ExchangeAttrs(bool exchangeEnabled)
        {
            _ExchangeEnabled = exchangeEnabled;
        }

        /// <summary>
        /// Used for object properties or assigned objects from collections
        /// tells how should be object exchanged and with what parent
        /// </summary>
        /// <param name="exchangeEnabled">is exchange enabled</param>
        /// <param name="parentProp">used when dependant data is loaded before parent and INSDIE parent is assigned. Needed for export.
        /// This is reverse (dependant parent) for OwnerROperty that has this property as key for parent</param>
        public ExchangeAttrs(bool exchangeEnabled, string parentProp)
        {
            _ExchangeEnabled = exchangeEnabled;
            _ParentProp = parentProp;
        }


        /// <summary>
        /// Used for object properties or assigned objects from collections
        /// tells how should be object exchanged and with what parent
        /// </summary>
        /// <param name="exchangeEnabled">is exchange enabled</param>
        /// <param name="parentProp">used when dependant data is loaded before parent and INSIDE parent is assigned. Needed for export.
        /// <param name="ownerProperty">define if exchanax should be made via normal (from this %CURRENTTYPE%) or through regular dependancies you define here</param>
        /// This is reverse (dependant parent) for OwnerROperty that has this property as key for parent</param>
        public ExchangeAttrs(bool exchangeEnabled, string parentProp, string ownerProperty)
        {
            _ExchangeEnabled = exchangeEnabled;
            _ParentProp = parentProp;
            _OwnerProperty = ownerProperty;
        }

        /// <summary>
        /// Used for object properties or assigned objects from collections like langattrs and ISObject.
        /// tells that attribute is used for dependancy between parent data read first and child reading later
        /// </summary>
        /// <param name="exchangeEnabled">should be enabled</param>
        /// <param name="isDependant">this is reverse (dependant parent) for OwnerROperty and is used as key for parent</param>
        public ExchangeAttrs(bool exchangeEnabled, bool isDependant)
        {
            _ExchangeEnabled = exchangeEnabled;
            _IsDependant = isDependant;
        }
    }
}
