using System;
using System.Threading.Tasks;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 活动的进入、执行、离开和补偿事件的处理方法；e为<see cref="ProcessflowEventArgs"/>，补偿时为<see cref="Activity.CompensateSourceEventArgs"/>。
    /// </summary>
    public delegate Task FlowEventHandler(object sender, EventArgs e);
}
