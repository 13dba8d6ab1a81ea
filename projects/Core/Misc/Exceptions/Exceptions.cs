using System;

namespace Quaretix.ValleTra.Misc.Exceptions
{
    // The errors that the business layer raises and the designer catches by type.

    public class EObjectNotInserted : Exception
    {
        public EObjectNotInserted(string message) : base(message) { }
    }

    public class EInvalidItemInCollection : Exception
    {
    }

    /// <summary>
    /// The database holds no such item.
    /// </summary>
    public class EdbItmNotExists : Exception
    {
        public EdbItmNotExists(string message) : base(message) { }
    }

    /// <summary>
    /// A wrong user name or password, or a disabled account.
    /// </summary>
    public class ELoginFailed : Exception
    {
        public ELoginFailed(string message) : base(message) { }
    }

    public class EPropertyNotFound : Exception
    {
        public EPropertyNotFound(string message) : base(message) { }
    }

    public class EDeleteBuiltInObject : Exception
    {
        public EDeleteBuiltInObject(string message) : base(message) { }
    }

    /// <summary>
    /// A database error; the SqlException is the inner exception.
    /// </summary>
    public class ESQLError : Exception
    {
        public ESQLError(string message, Exception innerException) : base(message, innerException) { }
    }

    public class EObjectOldVersion : Exception
    {
        public EObjectOldVersion(string message) : base(message) { }
    }

    public class EPrimaryObjectsNotSaved : Exception
    {
        public EPrimaryObjectsNotSaved(string message) : base(message) { }
    }

    public class EPropertyRefinementExists : Exception
    {
        public EPropertyRefinementExists(string message) : base(message) { }
    }
}
