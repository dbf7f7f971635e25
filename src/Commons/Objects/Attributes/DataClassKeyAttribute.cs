/*
 * Tags a class with a string key, set once in the constructor; it can be applied only to classes.
 */
using System;

namespace IXVEVO.TouchpointAnalyticsClient.Commons.Objects.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DataClassKeyAttribute : Attribute
    {
        public DataClassKeyAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
