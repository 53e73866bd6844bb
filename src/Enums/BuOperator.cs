namespace WELDEREX.Flow.Kernel.Enums
{
    /// <summary>
    /// 复合条件的逻辑运算符。
    /// </summary>
    public enum BuOperator
    {
        /// <summary>
        /// 逻辑“与”。
        /// </summary>
        And,
        /// <summary>
        /// 逻辑“或”。
        /// </summary>
        Or
    }
}
