namespace WELDEREX.Flow.Kernel.Enums
{
    /// <summary>
    /// 活动的拆分类型。
    /// </summary>
    public enum TransitionSplitType
    {
        /// <summary>
        /// 异或拆分：只走一条转出转移。
        /// </summary>
        SplitXOR,
        /// <summary>
        /// 与拆分：走全部转出转移。
        /// </summary>
        SplitAND
    }
}
