/*
 * Runs a leave-request flow from the command line: the single argument is the number of days,
 * stored in the flow's data items. Each step is entered, executed and left in turn, then the first
 * matching transition picks the next step. It then builds the same flow with an approval target
 * that is not one of its activities, to show how Validate reports problems. Finally it lists the
 * choices the designer's converter offers for a transition's Condition. BuildFlow supplies both
 * flows.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using WELDEREX.Flow.Kernel.Enums;

namespace WELDEREX.Flow.Kernel.Example
{
    /// <summary>
    /// 示例：请假流程。用法：dotnet run --project example -- 请假天数
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            // Exactly one integer is required; anything else prints the usage line and exits with
            // code 1.
            if (args.Length != 1 || !int.TryParse(args[0], out int days))
            {
                Console.WriteLine("用法：dotnet run --project example -- 请假天数");
                return 1;
            }

            var flow = BuildFlow("归档");
            flow.Validate();
            var data = new ProcessflowEventArgs();
            data.DataItems["days"] = days;
            Activity current = flow.Root;
            while (current != null)
            {
                // A refused entry or exit stops the walk at the current step, without taking any
                // transition.
                if (!await current.CanEnterAsync(data))
                {
                    break;
                }
                await current.EnterAsync(data);
                await current.ExecuteAsync(data);
                if (!await current.CanExitAsync(data))
                {
                    break;
                }
                await current.ExitAsync(data);
                // Transitions are tried in the order they were added, and the first one leaving
                // this step whose Eval is true wins; with days = 5 the approval step skips the 归档
                // transition and takes 退回.
                Transition next = flow.Transitions.FirstOrDefault(t => t.From == current && t.Eval(data));
                if (next != null)
                {
                    Console.WriteLine("转移：" + next.Label);
                }
                // A step with no leaving transition, such as 归档 or 退回, gives null here, which ends
                // the loop.
                current = (Activity)next?.To;
            }

            try
            {
                BuildFlow("存档").Validate();
            }
            catch (AggregateException error)
            {
                Console.WriteLine("有错的流程：" + error.Message);
                foreach (Exception problem in error.InnerExceptions)
                {
                    Console.WriteLine("  " + problem.Message);
                }
            }

            TypeConverter converter = TypeDescriptor.GetProperties(typeof(Transition))["Condition"].Converter;
            foreach (object choice in converter.GetStandardValues())
            {
                Console.WriteLine("可选条件：" + converter.ConvertToString(choice));
            }
            return 0;
        }

        /// <summary>
        /// 请假 → 申请 → 审批 → 归档（三天以内）或退回（三天以上）；archive是审批通过后的步骤名。
        /// </summary>
        private static ProcessflowBuilder BuildFlow(string archive)
        {
            var flow = new ProcessflowBuilder("请假", "请假流程");
            foreach (string name in new[] { "申请", "审批", "归档", "退回" })
            {
                var step = new Activity(name);
                step.OnEnterAsync += (sender, e) =>
                {
                    Console.WriteLine("进入：" + name);
                    return Task.CompletedTask;
                };
                step.OnExitAsync += (sender, e) =>
                {
                    Console.WriteLine("离开：" + name);
                    return Task.CompletedTask;
                };
                flow.Activities.Add(step);
            }
            // days is read back as int, so DataItems must hold a boxed int; 3 counts as short
            // leave, 4 does not.
            EventHandler shortLeave = (sender, e) =>
            {
                var evalArgs = (Condition.ConditionEvalArgs)e;
                evalArgs.Result = (int)evalArgs.DataItems["days"] <= 3 ? ConditionResult.ConditionTrue : ConditionResult.ConditionFalse;
            };
            var approved = new Condition { Label = "批准" };
            approved.OnEval += shortLeave;
            var rejected = new Condition { Label = "驳回", NOT = true };
            rejected.OnEval += shortLeave;
            flow.Transitions.Add(new Transition("请假", "申请"));
            flow.Transitions.Add(new Transition("申请", "审批"));
            flow.Transitions.Add(new Transition("审批", archive) { Condition = approved });
            flow.Transitions.Add(new Transition("审批", "退回") { Condition = rejected });
            return flow;
        }
    }
}
