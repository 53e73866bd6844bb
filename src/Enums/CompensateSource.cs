namespace WELDEREX.Flow.Kernel.Enums
{
    /// <summary>
    /// 引起补偿的原因。
    /// </summary>
    public enum CompensateSource
    {
        /// <summary>
        /// 流程回退。
        /// </summary>
        Rollback,
        /// <summary>
        /// 流程撤销。
        /// </summary>
        Cancel
    }
}
