/*
 * Carries designer metadata for a type or member: a display name, a description and visibility,
 * plus flags read when building property-grid entries. The activity and condition scans list a
 * type only when its own attribute is Visible, and key it by Name looked up in the type's assembly
 * resources. The property descriptors show Name and Description and choose a category from
 * IsFlowProperty.
 */
using System;


namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 自定义属性
    /// </summary>
    [AttributeUsage(AttributeTargets.All, Inherited = true, AllowMultiple = false)]
    public class DesignAttribute : Attribute
    {
        /// <summary>
        /// 显示名称
        /// </summary>
        private string m_Name;
        /// <summary>
        /// 描述信息
        /// </summary>
        private string m_Description;

        /// <summary>
        /// 获取显示名称
        /// </summary>
        public string Name { get { return m_Name; } }
        /// <summary>
        /// 获取描述信息
        /// </summary>
        public string Description { get { return m_Description; } }

        /// <summary>
        /// 获取或设置是否显示
        /// </summary>
        public bool Visible { get { return m_Visible; } set { m_Visible = value; } }

        /// <summary>
        /// When true, DesignPropertyDescriptor files the property under the flow-engine settings
        /// category; when false, under application data.
        /// </summary>
        private bool m_IsFlowProperty = false;
        public bool IsFlowProperty { get { return m_IsFlowProperty; } set { m_IsFlowProperty = value; } }
        /// <summary>
        /// 排序
        /// </summary>
        public Int32 Sort { get; set; }

        
        public String ImageRef { get; set; }

        public String PropertyType { get; set; }

        /// <summary>
        /// Visible defaults to true, so a type is listed unless it sets Visible = false.
        /// </summary>
        private bool m_Visible = true;

        public DesignAttribute(string _name, string _description)
        {
            m_Name = _name;
            m_Description = _description;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public DesignAttribute(string name)
        {
            // This form leaves Description null, and descriptors then fall back to the base
            // description.
            m_Name = name;
        }

    }

}
