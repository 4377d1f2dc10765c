using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace NumericalData.Reflection
{
    public static class AnswersReflection
    {
        /// <summary>
        /// Name to value text for each public property of a number or text type.
        /// </summary>
        public static Dictionary<string, string> GetNameValuesDictionary<T>(T answer)
        {
            return GetValueProperties(typeof(T))
                .ToDictionary(property => property.Name, property => Convert.ToString(property.GetValue(answer)));
        }

        /// <summary>
        /// The public properties of a number or text type, in declaration order.
        /// </summary>
        internal static IEnumerable<PropertyInfo> GetValueProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(property => IsNumber(property.PropertyType) || property.PropertyType == typeof(string));
        }

        internal static bool IsNumber(Type type)
        {
            return (type.IsPrimitive && type != typeof(bool) && type != typeof(char)) || type == typeof(decimal);
        }
    }
}
