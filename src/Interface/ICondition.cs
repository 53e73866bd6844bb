namespace WELDEREX.Flow.Kernel.Interface
{
    /// <summary>
    /// 转移上的条件。
    /// </summary>
    public interface ICondition
    {
    }
}
