namespace WELDEREX.Flow.Kernel.Enums
{
    /// <summary>
    /// 活动的合并模式。
    /// </summary>
    public enum TransitionJoinType
    {
        /// <summary>
        /// 异或合并：任一转入转移到达即可进入。
        /// </summary>
        JoinXOR,
        /// <summary>
        /// 与合并：全部转入转移到达后才可进入。
        /// </summary>
        JoinAND
    }
}
