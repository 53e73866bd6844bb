using System;

using System.ComponentModel;
using System.Xml.Serialization;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// Wraps every property descriptor so the designer shows DesignAttribute names and
    /// descriptions, and computed values where defined.
    /// </summary>
    public class DesignExpandableConverter : ExpandableObjectConverter
    {
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection col = System.ComponentModel.TypeDescriptor.GetProperties(value, attributes, false);
            PropertyDescriptorCollection cols = new PropertyDescriptorCollection(null);
            foreach (var p in col)
            {
                // A DesignAttribute Name starting with "@" is shown as written here; nothing in
                // this wrapper localizes it.
                DesignPropertyDescriptor d = new DesignPropertyDescriptor((PropertyDescriptor)p);
                cols.Add(d);
            }
            return cols;
        }

    }

    #region PropertyWrapper Class
    /// <summary>
    /// Type descriptor over a target object; GetProperties exposes the target's properties wrapped
    /// like DesignExpandableConverter does.
    /// </summary>
    internal class PropertyWrapper : ICustomTypeDescriptor
    {
        #region ICustomTypeDescriptor explicit interface
        #region public method GetConverter
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        #endregion
        #region public method GetEditor
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        #endregion
        #region public method GetPropertyOwner
        public object GetPropertyOwner(PropertyDescriptor pd) { return m_owner; }
        #endregion
        #region public method GetAttributes
        AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        #endregion
        #region public method GetClassName
        string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        #endregion
        #region public method GetComponentName
        string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        #endregion
        #region public method GetEvents
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        #endregion
        #region public method GetDefaultEvent
        EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        #endregion
        #region public method GetDefaultProperty
        PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
        #endregion
        #endregion
        #region member variables
        /// <summary>
        /// field <c>m_owner</c> holds the object target.
        /// </summary>
        private object m_owner = null;
        #endregion
        #region public method GetProperties
        /// <summary>
        /// method <c>GetProperties</c> returns the propertydescriptor collection of the target object.
        /// </summary>
        /// <param name="attributes">attributes to filter agains.</param>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection col = System.ComponentModel.TypeDescriptor.GetProperties(m_owner, attributes, false);

            PropertyDescriptorCollection coll = new PropertyDescriptorCollection(null);


            foreach (var p in col)
            {
                DesignPropertyDescriptor d = new DesignPropertyDescriptor((PropertyDescriptor)p);
                coll.Add(d);
            }
            return coll;
        }
        /// <summary>
        /// method <c>GetProperties</c> returns the propertydescriptor collection of the target object, unfiltered.
        /// </summary>
        public PropertyDescriptorCollection GetProperties() { return GetProperties(null); }
        #endregion
        #region constructor PropertyWrapper
        /// <summary>
        /// constructor <c>PropertyWrapper</c> instanciates a new PropertyWrapper.
        /// </summary>
        /// <param name="owner">the target object for the PropertyWrapper class.</param>
        public PropertyWrapper(object owner)
        {
            m_owner = owner;
        }
        #endregion
    }
    #endregion

    #region DesignPropertyDescriptor Class
    /// <summary>
    /// Delegates value access to the wrapped descriptor but replaces category, display name and
    /// description from DesignAttribute.
    /// </summary>
    internal class DesignPropertyDescriptor : PropertyDescriptor
    {
        #region member variables
        /// <summary>
        /// field <c>m_Descriptor</c> holds the original PropertyDescriptor.
        /// </summary>
        private PropertyDescriptor m_Descriptor;
        #endregion
        #region public method CanResetValue
        /// <summary>
        /// method <c>CanResetValue</c> returns true if the owner can reset the value of the property.
        /// </summary>
        /// <param name="component">the object to check.</param>
        public override bool CanResetValue(object component)
        {
            return m_Descriptor.CanResetValue(component);
        }
        #endregion
        #region public method ResetValue
        /// <summary>
        /// method <c>ResetValue</c> resets the value of the property to its default.
        /// </summary>
        /// <param name="component">the object on which to reset the value.</param>
        public override void ResetValue(object component)
        {
            m_Descriptor.ResetValue(component);
        }
        #endregion
        #region public method SetValue
        /// <summary>
        /// method <c>SetValue</c> sets the value of the property for the specified object.
        /// </summary>
        /// <param name="component">the object on which to set the value.</param>
        /// <param name="value">the value to set.</param>
        public override void SetValue(object component, object value)
        {
            // Raises ValueChanged so grid listeners refresh after the wrapped descriptor writes
            // the value.
            m_Descriptor.SetValue(component, value);
            OnValueChanged(component, EventArgs.Empty);
        }

        protected override void OnValueChanged(object component, EventArgs e)
        {
            base.OnValueChanged(component, e);
        }
        #endregion
        #region public method ShouldSerializeValue
        /// <summary>
        /// Indicates whether value of this property needs to be persisted.
        /// </summary>
        /// <param name="component">The component with the property to be examined for persistence.</param>
        public override bool ShouldSerializeValue(object component)
        {
            return m_Descriptor.ShouldSerializeValue(component);
        }
        #endregion
        #region public method GetValueString
        /// <summary>
        /// method <c>GetValueString</c> gets the value of the string for the specified object.
        /// </summary>
        /// <param name="component">the object to get the value from.</param>
        public override object GetValue(object component)
        {
            //向活动节点添加转出线
            if (component is Activity && m_Descriptor.DisplayName == "离开转移")
            {
                var sourceActivity = component as Activity;
                ActivityCollection list = new ActivityCollection();
                foreach (var trans in sourceActivity.Owner.Transitions)
                {
                    if (trans.Source == sourceActivity.Name)
                    {
                        var name = trans.Sink;
                        // A Sink with no matching activity adds an entry whose Name is null.
                        Activity act = new Activity();
                        foreach (var activity in sourceActivity.Owner.Activities)
                        {
                            if (name == activity.Name)
                            {
                                act.Name = activity.Name;
                                act.Description = activity.Description;
                                break;
                            }
                        }
                        list.Add(act);
                    }
                }
                return list;
            }
            return m_Descriptor.GetValue(component);
        }
        #endregion
        #region public method ToStringAttribute
        /// <summary>
        /// method <c>ToStringAttribute</c>return <c>string</c> representation of this instance.
        /// </summary>
        public string ToStringAttribute()
        {
            return m_Descriptor.GetType().Name;

        }
        #endregion

        #region public method GetDesignAttribute
        public DesignAttribute GetDesignAttribute()
        {
            AttributeCollection attribs = this.Attributes;
            return (DesignAttribute)attribs[typeof(DesignAttribute)];
        }
        #endregion
        #region constructor PropertyDescriptor
        /// <summary>
        /// constructor <c>PropertyDescriptor</c> instanciates a new PropertyDescriptor.
        /// </summary>
        /// <param name="descr">the PropertyDescriptor the new instance is based on.</param>
        public DesignPropertyDescriptor(PropertyDescriptor descr) : base(descr)
        {
            m_Descriptor = descr;
            this.DesignAttr = GetDesignAttribute();

        }
        #endregion

        protected DesignAttribute DesignAttr = null;
        public override string Category
        {
            get
            {
                // Any property carrying a named DesignAttribute is regrouped under one of two
                // fixed categories, overriding its Category attribute.
                if (DesignAttr != null && !string.IsNullOrEmpty(DesignAttr.Name))
                {
                    if (DesignAttr.IsFlowProperty)
                    {
                        return "流程引擎设置";
                    }
                    return "应用程序数据";
                }
                else
                    return base.Category;
            }
        }

        public override string DisplayName
        {
            get
            {
                if (DesignAttr != null && !string.IsNullOrEmpty(DesignAttr.Name))
                    return DesignAttr.Name;
                return base.DisplayName;
            }
        }

        public override string Description
        {
            get
            {
                if (DesignAttr != null && !string.IsNullOrEmpty(DesignAttr.Description))
                    return DesignAttr.Description;
                return base.Description;
            }
        }
        /// <summary>
        /// 用于Converter选择下拉框值
        /// </summary>
        public override System.ComponentModel.TypeConverter Converter
        {
            get
            {
                return base.Converter;
            }
        }
        /// <summary>
        /// 重载
        /// </summary>
        public override Type PropertyType
        {
            get
            {
                return m_Descriptor.PropertyType;

            }
        }
        /// <summary>
        /// 重载
        /// </summary>
        public override Type ComponentType
        {
            get
            {
                return m_Descriptor.ComponentType;
            }
        }
        /// <summary>
        /// 重载
        /// </summary>
        public override bool IsReadOnly
        {
            get
            {
                return m_Descriptor.IsReadOnly;
            }
        }
    }
    #endregion
}
