using System;
using System.Collections.Generic;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 流程参数，按名称存取值。
    /// </summary>
    [Serializable]
    public class ParameterCollection : Dictionary<string, object>
    {
    }
}
