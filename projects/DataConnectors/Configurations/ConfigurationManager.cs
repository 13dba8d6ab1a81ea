/*
 * Reads and writes the configuration as XML, where the properties listed in
 * StandaloneConfigurations live in their own files. Load deserializes the main file. It then
 * resolves each listed property path through GetStandaloneDefinitions and, when that part's file
 * exists, replaces the property's value with the object read from it. Save writes each standalone
 * object to its file and nulls the property so XmlSerializer leaves it out of the main file. It
 * then writes the main file and puts the objects back. SaveStandalone relies on Path having been
 * set, as Load does.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Quaretix.ValleTra.DataConnectors.Exceptions;
using System.Collections.Generic;
using System.Reflection;

namespace Quaretix.ValleTra.DataConnectors.Configurations
{
    public static class ConfigurationManager
    {
        /// <summary>
        /// Failures reading the main file are wrapped with its path. Errors from resolving the
        /// property paths come out of GetStandaloneDefinitions unwrapped, because that call sits
        /// outside the try.
        /// </summary>
        public static Configuration Load(string path)
        {
            Configuration item = null;

            try
            {
                item = (Configuration)Load(typeof(Configuration), path);
            }
            catch (Exception ex)
            {
                throw new DataConnectorConfigurationException(
                    string.Format(ExceptionsMessages.DataConnectorConfigurationExceptionLoadFail, path), ex);
            }
            
            // A standalone file that does not exist is skipped. The property then keeps what the
            // main file held, or the empty instance GetStandaloneDefinitions created when it was
            // null.
            foreach (StandaloneDefinition standaloneDef in GetStandaloneDefinitions(item, path))
            {
                if (File.Exists(standaloneDef.ConfigurationFile))
                {
                    try
                    {
                        // The runtime type of Data picks the serializer, so the file must hold XML
                        // for that exact type.
                        standaloneDef.PropertyInfo.SetValue(standaloneDef.Source,
                        Load(standaloneDef.Data.GetType(), standaloneDef.ConfigurationFile), null);
                    }
                    catch (Exception ex)
                    {
                        throw new DataConnectorConfigurationException(
                            string.Format(ExceptionsMessages.DataConnectorConfigurationExceptionLoadFail, standaloneDef.ConfigurationFile), ex);
                    }
                }
            }
            // Path is set only after every part has loaded; SaveStandalone resolves relative
            // standalone file names against it.
            item.Path = path;
            return item;
        }

        /// <summary>
        /// Every failure, including an invalid property path, is rewrapped under the save-failure
        /// message with the original as inner exception.
        /// </summary>
        public static void Save(Configuration item, string path)
        {
            try
            {
                // Resolving the definitions first also creates any null objects along the property
                // paths and assigns them into item.
                List<StandaloneDefinition> standaloneDefinitions = GetStandaloneDefinitions(item, path);

                try
                {
                    foreach (StandaloneDefinition standaloneDef in standaloneDefinitions)
                    {
                        Save(standaloneDef.Data.GetType(), standaloneDef.Data, standaloneDef.ConfigurationFile);

                        // Clearing the property makes XmlSerializer omit that element, so the
                        // standalone data is not written into the main file as well.
                        standaloneDef.PropertyInfo.SetValue(standaloneDef.Source, null, null);
                    }

                    Save(typeof(Configuration), item, path);
                }
                finally
                {
                    // Runs whether or not a write threw, so the in-memory configuration always
                    // gets its standalone objects back.
                    foreach (StandaloneDefinition standaloneDef in standaloneDefinitions)
                    {
                        standaloneDef.PropertyInfo.SetValue(standaloneDef.Source, standaloneDef.Data, null);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new DataConnectorConfigurationException(ExceptionsMessages.DataConnectorConfigurationExceptionSaveFail, ex);
            }
        }

        /// <summary>
        /// Writes only the standalone parts, each into its own file, and leaves the main file as it is.
        /// </summary>
        internal static void SaveStandalone(Configuration item)
        {
            foreach (StandaloneDefinition standaloneDef in GetStandaloneDefinitions(item, item.Path))
                Save(standaloneDef.Data.GetType(), standaloneDef.Data, standaloneDef.ConfigurationFile);
        }

        public static T Load<T>(string path)
        {
            return (T)Load(typeof (T), path);
        }

        /// <summary>
        /// File.OpenRead throws if the file is missing; the stream is closed before the result is
        /// returned.
        /// </summary>
        private static object Load(Type type, string path)
        {
            XmlSerializer xsConguration = new XmlSerializer(type);

            using (Stream streamConfiguration = File.OpenRead(path))
            {
                return xsConguration.Deserialize(streamConfiguration);
            }
            
        }

        /// <summary>
        /// FileMode.Create overwrites an existing file or creates a new one.
        /// </summary>
        private static void Save(Type type, object item, string path)
        {
            XmlSerializer xsConguration = new XmlSerializer(type);

            using (Stream streamConfiguration = File.Open(path, FileMode.Create, FileAccess.Write))
            {
                xsConguration.Serialize(streamConfiguration, item);
            }

        }

        /// <summary>
        /// An empty PropertyPath or File throws at once, so one bad entry stops the whole load or
        /// save.
        /// </summary>
        private static List<StandaloneDefinition> GetStandaloneDefinitions(Configuration configuration, string configurationPath)
        {
            List<StandaloneDefinition> standaloneDefinitions = new List<StandaloneDefinition>();

            foreach (StandaloneConfiguration standaloneConfig in configuration.StandaloneConfigurations)
            {
                if (string.IsNullOrEmpty(standaloneConfig.PropertyPath))
                    throw new DataConnectorConfigurationException(ExceptionsMessages.StandaloneConfigurationsNotSetPropertyPath);

                if (string.IsNullOrEmpty(standaloneConfig.File))
                    throw new DataConnectorConfigurationException(ExceptionsMessages.StandaloneConfigurationsNotSetFile);

                object source = null;
                object target = configuration;

                PropertyInfo targetPropertyInfo = null;

                try
                {
                    // Walks the dot-separated path one property at a time. For "A.B", target first
                    // becomes configuration.A; then source is that object and target is its B
                    // value. After the loop targetPropertyInfo is the last segment's property, and
                    // it is never null because the path is non-empty.
                    foreach (string propertyName in standaloneConfig.PropertyPath.Split('.'))
                    {
                        targetPropertyInfo = target.GetType().GetProperty(propertyName);

                        if (targetPropertyInfo == null)
                            throw new DataConnectorConfigurationException(
                                string.Format(ExceptionsMessages.StandaloneConfigurationsPathNotExistst, standaloneConfig.PropertyPath));

                        source = target;
                        target = targetPropertyInfo.GetValue(source, null);

                        //MainConfiguration obsahuje nepovinný property dataConnectorConfiguration.
                        //Při serializaci se provádí kontrola objektů, jestli nejsou nulllové. Pokud jsou tak se ingorují.
                        //To je problem pokud se rozhodnu Configurationn soubor deserializvoat ručně v konfigurátoru.
                        if (target == null)
                        {
                            // A null object on the path is replaced by a new instance from the
                            // property type's parameterless constructor and stored back, so later
                            // segments have an object. A type without such a constructor ends in
                            // the invalid-path wrapper below.
                            target = Activator.CreateInstance(targetPropertyInfo.PropertyType);
                            targetPropertyInfo.SetValue(source, target, null);
                        }
                    }
                }
                catch (DataConnectorConfigurationException ex)
                {
                    // Lets the path-not-found error through with its own message instead of the
                    // invalid-path wrapper.
                    throw ex;
                }
                catch (Exception ex)
                {
                    throw new DataConnectorConfigurationException(
                        string.Format(ExceptionsMessages.StandaloneConfigurationsInvalidPropertyPath, standaloneConfig.PropertyPath), ex);
                }


                // Only the last segment's property is checked for StandaloneDisableAttribute.
                object[] attribute = targetPropertyInfo.GetCustomAttributes(typeof (StandaloneDisableAttribute), true);

                if (attribute.Length > 0)
                    throw new StandaloneDisableException(
                        string.Format(ExceptionsMessages.StandaloneDisableException, standaloneConfig.PropertyPath));

                // A file name with no directory part is placed next to the main file. With
                // "parts.xml" and a main path "C:\cfg\main.xml" it becomes "C:\cfg\parts.xml". Any
                // other path is used as given.
                standaloneDefinitions.Add(new StandaloneDefinition(
                    source,
                    target,
                    targetPropertyInfo,
                    string.IsNullOrEmpty(Path.GetDirectoryName(standaloneConfig.File)) ?
                        Path.Combine(Path.GetDirectoryName(configurationPath), standaloneConfig.File) : standaloneConfig.File));
            }

            return standaloneDefinitions;
        }

        /// <summary>
        /// One resolved entry: Source owns the property, Data is its value at resolution time, and
        /// ConfigurationFile is the final path.
        /// </summary>
        private class StandaloneDefinition
        {
            #region constructors
            public StandaloneDefinition(object source, object data, PropertyInfo propertyInfo, string configurationFile)
            {
                Source = source;
                Data = data;
                PropertyInfo = propertyInfo;
                ConfigurationFile = configurationFile;
            }
            #endregion

            #region fields

            private string _configurationFile;
            private object _source;
            private object _data;
            private PropertyInfo _propertyInfo;

            #endregion

            #region propetries

            public object Source
            {
                get { return _source; }
                set { _source = value; }
            }

            public object Data
            {
                get { return _data; }
                set { _data = value; }
            }

            public PropertyInfo PropertyInfo
            {
                get { return _propertyInfo; }
                set { _propertyInfo = value; }
            }

            public string ConfigurationFile
            {
                get { return _configurationFile; }
                set { _configurationFile = value; }
            }
            #endregion

        }
    }
}
