/*
 * Contract for a check that examines a ProcessflowBuilder and returns a ValidateObject.
 */
namespace WELDEREX.Flow.Kernel.Interface
{
    public interface IValidate
    {
        ValidateObject Validate(ProcessflowBuilder builder);
    }
}
