/*
 * Marks an assembly as a flow extension; the flag is true unless set otherwise.
 */
using System;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 标记程序集为流程扩展，设计器从中查找条件和活动类型。
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public class ProcessflowExtentionAttribute : Attribute
    {
        public bool IsProcessflowExtention { get; set; } = true;
    }
}
