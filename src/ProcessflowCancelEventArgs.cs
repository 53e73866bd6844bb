/*
 * Lets veto handlers see the flow's data items; DataItems has no default and stays null until
 * assigned.
 */
using System.ComponentModel;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 可取消的流程事件参数，携带流程的数据项。
    /// </summary>
    public class ProcessflowCancelEventArgs : CancelEventArgs
    {
        public ProcessflowCancelEventArgs(bool cancel) : base(cancel)
        {
        }

        public DataItemCollection DataItems { get; set; }
    }
}
