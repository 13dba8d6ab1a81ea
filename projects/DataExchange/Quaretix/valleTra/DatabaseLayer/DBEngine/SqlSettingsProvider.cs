using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Reflection;
using Quaretix.ValleTra.Misc.Configuration;

namespace Quaretix.valleTra.DatabaseLayer.DBEngine
{
    /// <summary>
    /// Turns a setting's value into the text stored for it and back.
    /// </summary>
    public interface ISqlSettingSerializer
    {
        string Serialize(object sourceValue, Type sourceValueType, string propertyName);
        object Deserialize(object sourceValue, Type targetValueType, string propertyName);
    }

    /// <summary>
    /// Stores the setting under the key (instead of the property's name), through the serializer when
    /// one is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class SqlSettingAttribute : Attribute
    {
        public SqlSettingAttribute(string key) : this(key, null) { }

        public SqlSettingAttribute(string key, Type serializer)
        {
            Key = key;
            Serializer = serializer;
        }

        public string Key { get; private set; }

        public Type Serializer { get; private set; }
    }

    /// <summary>
    /// Keeps settings in the designer's database settings (SQLConfig, table DSG_SQLConfig): the section
    /// is the settings' group name, the key the property's name or its SqlSetting key; Save writes the
    /// changed ones. The modules give the SQLConfig before they read settings.
    /// </summary>
    public class SqlSettingsProvider : SettingsProvider
    {
        public static SQLConfig SQLConfig;

        public override string ApplicationName { get; set; }

        public override void Initialize(string name, NameValueCollection config)
        {
            base.Initialize(string.IsNullOrEmpty(name) ? GetType().Name : name, config);
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
        {
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();
            foreach (SettingsProperty property in collection)
            {
                SettingsPropertyValue value = new SettingsPropertyValue(property);
                SqlSettingAttribute sqlSetting = SqlSetting(context, property);
                string key = sqlSetting == null ? property.Name : sqlSetting.Key;
                object stored = SQLConfig.ValueExists(Section(context), key) ? SQLConfig.ReadString(Section(context), key) : null;
                if (sqlSetting != null && sqlSetting.Serializer != null)
                    value.PropertyValue = Serializer(sqlSetting).Deserialize(stored, property.PropertyType, property.Name);
                else if (stored != null)
                    value.SerializedValue = stored;
                value.IsDirty = false;
                values.Add(value);
            }
            return values;
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
        {
            foreach (SettingsPropertyValue value in collection)
            {
                if (!value.IsDirty)
                    continue;
                SqlSettingAttribute sqlSetting = SqlSetting(context, value.Property);
                string key = sqlSetting == null ? value.Name : sqlSetting.Key;
                SQLConfig.WriteValue(Section(context), key, sqlSetting != null && sqlSetting.Serializer != null
                    ? Serializer(sqlSetting).Serialize(value.PropertyValue, value.Property.PropertyType, value.Name)
                    : Convert.ToString(value.SerializedValue));
            }
            SQLConfig.ApplyChanges();
        }

        /// <summary>
        /// The settings class's SettingsGroupName (Mono gives the class's name as the group).
        /// </summary>
        private static string Section(SettingsContext context)
        {
            SettingsGroupNameAttribute group = (SettingsGroupNameAttribute)Attribute.GetCustomAttribute((Type)context["SettingsClassType"], typeof(SettingsGroupNameAttribute));
            return group == null ? (string)context["GroupName"] : group.GroupName;
        }

        private static ISqlSettingSerializer Serializer(SqlSettingAttribute sqlSetting)
        {
            return (ISqlSettingSerializer)Activator.CreateInstance(sqlSetting.Serializer);
        }

        /// <summary>
        /// The SqlSetting attribute of the settings class's property.
        /// </summary>
        private static SqlSettingAttribute SqlSetting(SettingsContext context, SettingsProperty property)
        {
            Type settingsType = (Type)context["SettingsClassType"];
            PropertyInfo info = settingsType.GetProperty(property.Name);
            return (SqlSettingAttribute)Attribute.GetCustomAttribute(info, typeof(SqlSettingAttribute));
        }
    }
}
