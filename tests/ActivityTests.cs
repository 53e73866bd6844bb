/*
 * Checks an activity's hooks: every handler subscribed to a hook runs in subscription order with
 * the caller's arguments, enter and exit queries can refuse, and compensation hands handlers the
 * source and the caller's data items.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WELDEREX.Flow.Kernel.Enums;
using Xunit;

namespace WELDEREX.Flow.Kernel.Tests
{
    public class ActivityTests
    {
        /// <summary>
        /// Exposes CompensateAsync through a public method so the test can trigger compensation
        /// directly.
        /// </summary>
        private class CompensatingActivity : Activity
        {
            public Task Compensate(CompensateSource source, ProcessflowEventArgs args)
            {
                return CompensateAsync(source, args);
            }
        }

        [Fact]
        public async Task HooksRunEveryHandlerWithTheCallersData()
        {
            var step = new CompensatingActivity();
            var args = new ProcessflowEventArgs();
            args.DataItems["days"] = 3;
            var seen = new List<string>();
            // Each recorded entry is the hook name plus the days value read from the arguments, so
            // with days = 3 both order and data show up, as in enter3.
            FlowEventHandler record(string hook) => (sender, e) =>
            {
                seen.Add(hook + ((ProcessflowEventArgs)e).DataItems["days"]);
                return Task.CompletedTask;
            };
            step.OnEnterAsync += record("enter");
            step.OnEnterAsync += record("enter-again");
            step.OnExecuteAsync += record("execute");
            step.OnExitAsync += record("exit");
            await step.EnterAsync(args);
            await step.ExecuteAsync(args);
            await step.ExitAsync(args);
            Assert.Equal(new[] { "enter3", "enter-again3", "execute3", "exit3" }, seen);

            // With no query handler, entry is allowed; one handler returning true keeps it
            // allowed, but adding one that returns false refuses it.
            Assert.True(await step.CanEnterAsync(args));
            step.QueryEnterAsync += (sender, e) => Task.FromResult(e.DataItems["days"] is 3);
            Assert.True(await step.CanEnterAsync(args));
            step.QueryEnterAsync += (sender, e) => Task.FromResult(false);
            Assert.False(await step.CanEnterAsync(args));
            step.QueryExitAsync += (sender, e) =>
            {
                e.Cancel = true;
                return Task.FromResult(true);
            };
            // The exit handler returns true yet sets Cancel, and that alone refuses the exit.
            Assert.False(await step.CanExitAsync(args));

            Activity.CompensateSourceEventArgs compensated = null;
            step.OnCompensateAsync += (sender, e) =>
            {
                compensated = (Activity.CompensateSourceEventArgs)e;
                return Task.CompletedTask;
            };
            await step.Compensate(CompensateSource.Cancel, args);
            Assert.Equal(CompensateSource.Cancel, compensated.Source);
            // The compensation arguments share the caller's DataItems instance, so later changes
            // made through args, including nulls, are seen through compensated.
            Assert.Same(args.DataItems, compensated.DataItems);

            args.DataItems.CurrentTaskID = null;
            args.DataItems.IsFlowEnded = null;
            Assert.Null(compensated.DataItems.CurrentTaskID);
            Assert.Null(compensated.DataItems.IsFlowEnded);
            args.DataItems.CurrentTaskID = 7;
            Assert.Equal(7, compensated.DataItems.CurrentTaskID);
        }
    }
}
