/*
 * Contract for a process-flow builder exposing a root activity, activities, transitions, settable
 * parameters and a validation step.
 */
namespace WELDEREX.Flow.Kernel.Interface
{
    public interface IProcessflowBuilder
    {
        string Name { get; }
        string Description { get; }
        Activity Root { get; }
        ActivityCollection Activities { get; }
        TransitionCollection Transitions { get; }
        ParameterCollection Parameters { get;set; }
        void Validate();
    }
}
