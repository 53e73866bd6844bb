/*
 * Lets a property grid pick a condition type from a drop-down and turn it into designer code. The
 * choice table maps display names to one fresh instance of each listed Condition subclass from
 * extension assemblies, plus a name for no condition. It is built on first use and rebuilt, with
 * new instances, whenever the standard values are requested. Strings convert to the instance
 * stored under that name, and conditions convert back to the name of the entry of the same type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Reflection;
using System.Text;

namespace WELDEREX.Flow.Kernel
{
    public class ConditionConverter : DesignExpandableConverter
    {
        /// <summary>
        /// A static table shared by all converter instances; GetAllConditions replaces it outright
        /// rather than updating it.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, object> defaultValues;

        private static System.Collections.Generic.Dictionary<string, object> DefaultValues
        {
            get
            {
                if (defaultValues == null)
                {
                    GetAllConditions();
                }
                return defaultValues;
            }
        }
        internal static System.ComponentModel.TypeConverter.StandardValuesCollection GetAllConditions()
        {
            // Follows the same scan rules as Activity.GetAllActivitys, applied to Condition
            // subclasses. Because it also stores the table, ConvertFrom hands out instances from
            // the latest call.
            defaultValues = new System.Collections.Generic.Dictionary<string, object>();
            var assemblys = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblys)
            {
                if (Attribute.GetCustomAttribute(assembly, typeof(ProcessflowExtentionAttribute)) is not ProcessflowExtentionAttribute attribute || !attribute.IsProcessflowExtention)
                {
                    continue;
                }
                foreach (var type in assembly.GetTypes())
                {
                    if (type.IsSubclassOf(typeof(Condition)))
                    {
                        if (Attribute.GetCustomAttribute(type, typeof(DesignAttribute), false) is DesignAttribute designAttribute)
                        {
                            if (designAttribute.Visible)
                            {
                                defaultValues.Add(DesignResourceHelper.GetString(assembly, designAttribute.Name), type.InvokeMember("",
                                    System.Reflection.BindingFlags.CreateInstance,
                                    null, null, null));
                            }
                            continue;
                        }
                        defaultValues.Add(type.Name, type.InvokeMember("", System.Reflection.BindingFlags.CreateInstance, null, null, null));
                    }
                }
            }
            defaultValues.Add(Properties.Resources.ConditionConverter_NullValueName, null);
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(defaultValues.Values);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
            {
                var name = value as string;
                // The key must match exactly; the null-value name and any unknown name both give
                // null. Otherwise the table's own instance is returned, so converting one name
                // twice before a rebuild yields the same object.
                if (DefaultValues.ContainsKey(name))
                    return DefaultValues[name];
                else
                    return null;
            }
            return base.ConvertFrom(context, culture, value);
        }
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // For CompositeCondition the value is only cast and returned.
            if (destType == typeof(CompositeCondition))
            {
                return (CompositeCondition)value;
            }
            // Rebuilt through the CompositeCondition constructor that takes the child conditions;
            // the operator is not carried. A value that is not a CompositeCondition makes the
            // cast throw.
            if (destType == typeof(InstanceDescriptor))
            {
                return new InstanceDescriptor(
                    typeof(CompositeCondition).GetConstructor(new Type[] { typeof(Condition[]) }),
                    new object[] { ((CompositeCondition)value).Conditions.GetValues() }, true);
            }
            if (destType == typeof(string))
            {
                // Null, or a value whose ToString is empty, shows as the null-value name.
                if (value == null || string.IsNullOrEmpty(value.ToString()))
                {
                    return Properties.Resources.ConditionConverter_NullValueName;
                }
                // Compares value.ToString() with each entry's full type name. A value that keeps
                // object's default ToString therefore maps back to the key of the entry of its own
                // type; no match gives null.
                foreach (var item in DefaultValues)
                {
                    if (item.Value != null && item.Value.GetType().FullName == value.ToString())
                    {
                        return item.Key;
                    }
                }
                return null;
            }
            return base.ConvertTo(context, culture, value, destType);
        }

        public override System.ComponentModel.TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Rebuilding here means each request yields new instances and refreshes the table that
            // ConvertFrom reads.
            return GetAllConditions();
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
