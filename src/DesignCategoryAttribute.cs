/*
 * A property-grid category whose name is looked up in the resources of the assembly holding Type,
 * falling back to the standard CategoryAttribute lookup when Type is null.
 */
using System;

using System.Text;

namespace WELDEREX.Flow.Kernel
{
    public class DesignCategoryAttribute : System.ComponentModel.CategoryAttribute
    {
        public Type Type { get; set; }
        public DesignCategoryAttribute(string category,Type type):base(category)
        {
            Type = type;
        }
        protected override string GetLocalizedString(string value)
        {
            if (Type != null)
            {
                return DesignResourceHelper.GetString(Type.Assembly, value);
            }
            return base.GetLocalizedString(value);
        }
    }
}
