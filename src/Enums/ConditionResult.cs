namespace WELDEREX.Flow.Kernel.Enums
{
    /// <summary>
    /// 条件求值结果。
    /// </summary>
    public enum ConditionResult
    {
        /// <summary>
        /// 条件成立。
        /// </summary>
        ConditionTrue,
        /// <summary>
        /// 条件不成立。
        /// </summary>
        ConditionFalse,
        /// <summary>
        /// 无法确定。
        /// </summary>
        ConditionUnknown
    }
}
