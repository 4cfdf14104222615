using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenroRio
{
    /// <summary>
    /// A serializable object containing all the options for creating a Window.
    /// </summary>
    public class OptionsEx
    {
        /// <summary>
        /// This is a per-type cache from both C# names and JSON names to PropertyInfo, built once
        /// per type.
        /// </summary>
        private static readonly object propertiesLock = new object();
        private static IDictionary<string, IDictionary<string, PropertyInfo>> classProperties = new ConcurrentDictionary<string, IDictionary<string, PropertyInfo>>();
        /// <summary>
        /// Unknown JSON keys, and names set through SetProperty that have no matching property, go
        /// here and are written back as top-level fields.
        /// </summary>
        [JsonExtensionData]
        private IDictionary<string,object> AdditionalProperties;

        internal OptionsEx()
        {
            this.AdditionalProperties = new Dictionary<string, object>();
        }

        /// <summary>
        /// Returns a copy of the options as a JObject
        /// </summary>
        /// <returns>A JObject containing the properties in this options class.</returns>
        public JObject getJsonCopy()
        {
            return JObject.FromObject(this);
        }

        private static PropertyInfo GetPropertyInfo(OptionsEx optsObj, string name)
        {
            Type myType = optsObj.GetType();
            string typeName = optsObj.GetType().ToString();

            // The check is repeated inside the lock so only one thread builds a type's map. The
            // read outside the lock is safe because the cache is a concurrent dictionary.
            if (!classProperties.ContainsKey(typeName))
            {
                lock (propertiesLock)
                {
                    if (!classProperties.ContainsKey(typeName))
                    {
                        IDictionary<string, PropertyInfo> properties = new Dictionary<string, PropertyInfo>();
                        // Only public properties are mapped, so private JSON-mapped properties
                        // fall through to AdditionalProperties.
                        foreach (PropertyInfo prop in myType.GetProperties())
                        {
                            properties.Add(prop.Name, prop);
                            foreach (object attributeObj in prop.GetCustomAttributes(true))
                            {
                                JsonPropertyAttribute attrib = attributeObj as JsonPropertyAttribute;
                                if (attrib != null)
                                {
                                    // If a JSON name equals a C# property name already added, Add
                                    // throws.
                                    properties.Add(attrib.PropertyName, prop);
                                }
                            }
                        }
                        // The map is cached only once it is full, so a thread that skips the lock
                        // never sees a partial one.
                        classProperties.Add(typeName, properties);
                    }
                }
            }

            PropertyInfo retval;
            
            classProperties[typeName].TryGetValue(name, out retval);
            return retval;
        }

        public void SetProperty(string name, object value)
        {
            PropertyInfo propInfo = GetPropertyInfo(this, name);
            if (propInfo != null)
            {
                // The value must already match the property's type. SetValue does not convert it.
                propInfo.SetValue(this, value);
            }
            else
            {
                this.AdditionalProperties[name] = value;
            }
        }

        public object GetProperty(string name)
        {
            PropertyInfo propInfo = GetPropertyInfo(this, name);
            if (propInfo != null)
            {
                return propInfo.GetValue(this);
            }
            else if (this.AdditionalProperties.ContainsKey(name))
            {
                return this.AdditionalProperties[name];
            }
            else
            {
                // An unknown name that was never set throws instead of returning null.
                throw new Exception("invalid property name");
            }
        }
    }
}
