using System.Threading.Tasks;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 是否允许进入或离开活动的查询处理方法；返回false或设置Cancel即拒绝。
    /// </summary>
    public delegate Task<bool> FlowCancelEventHandler(object sender, ProcessflowCancelEventArgs e);
}
