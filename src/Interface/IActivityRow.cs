namespace WELDEREX.Flow.Kernel.Interface
{
    /// <summary>
    /// 流程中的一个活动，转移的起点和终点。
    /// </summary>
    public interface IActivityRow
    {
    }
}
