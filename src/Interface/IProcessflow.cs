/*
 * Gives members of a flow access to its activities and transitions.
 */
namespace WELDEREX.Flow.Kernel.Interface
{
    /// <summary>
    /// 活动、转移和条件所属的流程。
    /// </summary>
    public interface IProcessflow
    {
        ActivityCollection Activities { get; }
        TransitionCollection Transitions { get; }
    }
}
