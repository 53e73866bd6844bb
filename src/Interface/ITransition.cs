/*
 * Contract for a labelled, conditional link from one activity row to another; only Owner is
 * settable.
 */
namespace WELDEREX.Flow.Kernel.Interface
{
    public interface ITransition
    {
        IActivityRow From { get; }
        IActivityRow To { get; }
        Condition Condition { get; }
        string Label {  get; }
        IProcessflow Owner { get;  set; }
    }
}
