namespace WELDEREX.Flow.Kernel.Enums
{
    /// <summary>
    /// 活动运行模式：人工运行或自动运行。
    /// </summary>
    public enum ActivityRunMode
    {
        /// <summary>
        /// 人工运行，由用户驱动。
        /// </summary>
        Manual,
        /// <summary>
        /// 自动运行。
        /// </summary>
        Automatic
    }
}
