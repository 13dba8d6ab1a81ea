/*
 * Holds one configured XSL extension, a namespace URI plus a type name, and builds live extension
 * objects from the configured entries. GetXslExtensionsInstance walks
 * configuration.Runtime.TransformConfiguration.XslExtensionTypes in order. For each entry it
 * resolves the type name by reflection, picks a constructor and pairs the new object with its
 * namespace URI in an XslExtensionItem. Any failing entry aborts the whole call with
 * DataConnectorConfigurationException, so no partial list is returned.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Serialization;
using Quaretix.ValleTra.DataConnectors.DataTransformLayer;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using Quaretix.ValleTra.DataConnectors.Relations;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
  /// <summary>
  /// Define type processing XSL document functions
  /// </summary>
  public class XslExtensionType
  {
    #region NamespaceUri
    private string _namespaceUri;
    /// <summary>
    /// namespace URI to which the extension functions belong
    /// </summary>
    [XmlAttribute]
    public string NamespaceUri
    {
      set { _namespaceUri = value; }
      get { return _namespaceUri; }
    }
    #endregion

    #region Type
    private string
      _type;
    /// <summary>
    /// Full name of the type provided with namespace that will be used to process functions
    /// </summary>
    [XmlAttribute]
    public string Type
    {
      set { _type = value; }
      get { return _type; }
    }
    #endregion

    /// <summary>
    /// Create XslExtensions instances
    /// </summary>
    /// <param name="configuration"></param>
    /// <param name="relationDatabase"></param>
    /// <returns></returns>
    internal static List<XslExtensionItem> GetXslExtensionsInstance(Configuration configuration, IRelationDatabase relationDatabase)
    {
      List<XslExtensionItem> result = new List<XslExtensionItem>();
      foreach (XslExtensionType extension in configuration.Runtime.TransformConfiguration.XslExtensionTypes)
      {
        Type type = null;
        object instance = null;
        ConstructorInfo constructor;

        if (string.IsNullOrEmpty(extension.Type))
        {
          throw new DataConnectorConfigurationException(ExceptionsMessages.XslExtensionTypeNotSetType);
        }

        // System.Type.GetType needs an assembly-qualified name unless the type lives in the
        // calling assembly or mscorlib; otherwise it returns null and the next check throws.
        type = System.Type.GetType(extension.Type);
        if (type == null)
        {
          throw new DataConnectorConfigurationException(string.Format(ExceptionsMessages.XslExtensionTypeSetUknowType, extension.Type));
        }

        // Constructors are tried in this order: (Configuration, IRelationDatabase), then
        // (Configuration), then the public parameterless one through Activator.
        constructor = type.GetConstructor(new Type[] { typeof(Configuration), typeof(IRelationDatabase) });
        Exception constructorException = null;
        try
        {
          if (constructor != null)
          {
            instance = constructor.Invoke(new object[] { configuration, relationDatabase });
          }
          else
          {
            constructor = type.GetConstructor(new Type[] { typeof(Configuration) });
            if (constructor != null)
            {
              instance = constructor.Invoke(new object[] { configuration });
            }
            else
            {
              instance = Activator.CreateInstance(type);
            }
          }
        }
        catch (Exception ex)
        {
          // The constructor failure is kept so it becomes the inner exception of the configuration
          // error thrown below.
          instance = null;
          constructorException = ex;
        }
        //
        if (instance == null)
        {
          throw new DataConnectorConfigurationException(string.Format(ExceptionsMessages.XslExtensionTypeCreateFail, type), constructorException);
        }

        // The namespace URI is passed on as configured, even when it is null.
        result.Add(new XslExtensionItem(extension.NamespaceUri, instance));
      }
      //
      return result;
    }

  }
}
