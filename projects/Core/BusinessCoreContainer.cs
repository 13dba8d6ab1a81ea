/*
 * Keeps business objects in one Hashtable under a composite string built from a key, a sub-key and
 * a type name, so one key can hold several entries that differ by sub-key or type. Two side tables
 * record, for each composite entry, its plain key and its Type. RemoveByKeys uses them to drop
 * every entry of one key and type at once, matching the key case-insensitively. AddObject, Remove
 * and RemoveByKeys update all three tables together, so entries should be added and removed only
 * through them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Quaretix.ValleTra.MicroCore;
using Quaretix.ValleTra.BusinessLayer.BusinessConfig;
using Quaretix.ValleTra.Misc;
using Quaretix.ValleTra.Misc.Xml;
using Quaretix.ValleTra.Misc.Exceptions;
using Quaretix.ValleTra.BusinessLayer;

namespace Quaretix.ValleTra.BusinessLayer
{
    internal class BusinessCoreContainer : Hashtable
    {
        /// <summary>
        /// Maps each composite key to the plain key it was built from.
        /// </summary>
        Hashtable _Keys = new Hashtable();
        /// <summary>
        /// Maps each composite key to the Type it was stored with.
        /// </summary>
        Hashtable _DataTypes = new Hashtable();

        internal void AddObject(string key, string SubKey, Type DataType, object Data)
        {
            // A null or empty key stores nothing and reports nothing.
            if (string.IsNullOrEmpty(key)) return;

            // Example: key "Order", SubKey "7" and typeof(int) give
            // "Order$_$_$7$_$_$System.Int32". A null SubKey joins as an empty segment.
            string newKey = key + "$_$_$" + SubKey + "$_$_$" + DataType.ToString();

            // The main table is written first, so a duplicate composite key throws from
            // Hashtable.Add before either side table changes.
            this.Add(newKey, Data);
            _Keys.Add(newKey, key);
            _DataTypes.Add(newKey, DataType);
        }

        internal object GetObject(string key, string SubKey, Type DataType)
        {
            string newKey = key + "$_$_$" + SubKey + "$_$_$" + DataType.ToString();
            // A missing composite key yields null from the Hashtable indexer, not an exception.
            return this[newKey];
        }

        internal void Remove(string key, string SubKey, Type DataType)
        {
            string newKey = key + "$_$_$" + SubKey + "$_$_$" + DataType.ToString();

            // Resolves to Hashtable.Remove(object), which ignores a key that is absent.
            this.Remove(newKey);
            _Keys.Remove(newKey);
            _DataTypes.Remove(newKey);
        }


        /// <summary>
        /// smaze vsechny objekty za urciteho typu a určitym klicem (vyuziva z _Keys)
        /// </summary>
        /// <param name="inKey"></param>
        /// <param name="inDataType"></param>
        internal void RemoveByKeys(string inKey, Type inDataType)
        {
            object DataType;
            ArrayList keysToRemove = new ArrayList();
            // Matches the plain key case-insensitively and the type by its full-name string. Keys
            // are collected first because removing from a Hashtable while enumerating its keys
            // throws. inKey and inDataType must not be null, since both are dereferenced.
            foreach (object key in _Keys.Keys)
            {
                if (!string.IsNullOrEmpty((string)key) &&
                    ((string)_Keys[key]).ToLower() == inKey.ToLower())
                {
                    DataType = _DataTypes[key];
                    if (DataType != null && DataType.ToString() == inDataType.ToString())
                        keysToRemove.Add(key);
                }
            }

            for (int i = 0; i < keysToRemove.Count; i++)
            {
                _Keys.Remove((string)keysToRemove[i]);
                _DataTypes.Remove((string)keysToRemove[i]);
                this.Remove((string)keysToRemove[i]);
            }
        }

        /// <summary>
        /// smaze vsechny objekty za urciteho typu a určitym klicem (vyuziva z _Keys)
        /// </summary>
        /// <param name="inKey"></param>
        /// <param name="inDataType"></param>
        internal void RemoveByKeys(string inKey, Type inDataType, BaseBusinessObject inThisObject)
        {
            object DataType;
            ArrayList keysToRemove = new ArrayList();
            foreach (object key in _Keys.Keys)
            {
                if (!string.IsNullOrEmpty((string)key) &&
                    ((string)_Keys[key]).ToLower() == inKey.ToLower())
                {
                    // The entry whose stored value is this very instance (reference comparison)
                    // stays. An object can therefore clear its siblings of the same key and type
                    // without removing itself.
                    if (this[key] is BaseBusinessObject && this[key] == inThisObject)
                    {
                        //this object is kept
                        continue;
                    }
                    DataType = _DataTypes[key];
                    if (DataType != null && DataType.ToString() == inDataType.ToString())
                        keysToRemove.Add(key);
                }
            }

            for (int i = 0; i < keysToRemove.Count; i++)
            {
                _Keys.Remove((string)keysToRemove[i]);
                _DataTypes.Remove((string)keysToRemove[i]);
                this.Remove((string)keysToRemove[i]);
            }
        }
    }
}
