/*
 * Passes a flow's data items to step handlers, starting with an empty collection.
 */
using System;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 流程事件参数，携带流程的数据项。
    /// </summary>
    public class ProcessflowEventArgs : EventArgs
    {
        public DataItemCollection DataItems { get; set; } = new DataItemCollection();
    }
}
