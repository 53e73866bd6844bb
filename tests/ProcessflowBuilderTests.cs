/*
 * Checks how a builder ties named steps and transitions together, rejects and removes activities,
 * and gathers every validation problem into one AggregateException in a fixed order.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using WELDEREX.Flow.Kernel.Properties;
using Xunit;

namespace WELDEREX.Flow.Kernel.Tests
{
    public class ProcessflowBuilderTests
    {
        /// <summary>
        /// Always reports an error, to show that condition problems surface through transition
        /// validation.
        /// </summary>
        private class ReportingCondition : Condition
        {
            public override ValidateObject Validate(ProcessflowBuilder builder)
            {
                return new ValidateObject(this) { Error = new Exception("条件不完整") };
            }
        }

        /// <summary>
        /// Three steps chained from the root: 请假 is the root's name, not an added activity.
        /// </summary>
        private static ProcessflowBuilder LeaveFlow()
        {
            var flow = new ProcessflowBuilder("请假", "请假流程");
            flow.Activities.Add(new Activity("申请"));
            flow.Activities.Add(new Activity("审批"));
            flow.Activities.Add(new Activity("归档"));
            flow.Transitions.Add(new Transition("请假", "申请"));
            flow.Transitions.Add(new Transition("申请", "审批"));
            flow.Transitions.Add(new Transition("审批", "归档"));
            return flow;
        }

        [Fact]
        public void DefiningAFlowJoinsItsStepsAndTransitions()
        {
            var flow = LeaveFlow();
            var approve = flow.Activities["审批"];
            var start = flow.Transitions[0];
            Assert.Equal("请假", flow.Root.Name);
            // Transitions resolve names to the same objects: the first starts at Root and ends at
            // the added 申请 activity.
            Assert.Same(flow.Root, start.From);
            Assert.Same(flow.Activities["申请"], start.To);
            Assert.Same(approve, flow.Transitions[2].From);
            Assert.Same(flow, approve.Owner);
            Assert.Same(flow, approve.Builder);
            Assert.Same(flow, flow.Root.Owner);
            Assert.Same(flow, start.Owner);
            Assert.Same(flow, start.Builder);

            // A second activity with an existing name is refused with the
            // ActivityCollection_DuplicateName message.
            var duplicate = Assert.Throws<ArgumentException>(() => flow.Activities.Add(new Activity("审批")));
            Assert.Equal(string.Format(Resources.ActivityCollection_DuplicateName, "审批"), duplicate.Message);

            // Removing 审批 also drops both transitions that touch it, leaving only 请假->申请, whose
            // default Label reads From->To.
            flow.Activities.Remove("审批");
            Assert.Equal(new[] { "申请", "归档" }, flow.Activities.Select(a => a.Name));
            Assert.Equal(new[] { "请假->申请" }, flow.Transitions.Select(t => t.Label));
        }

        [Fact]
        public void ValidateReportsEveryProblemOfAFlow()
        {
            LeaveFlow().Validate();

            var flow = LeaveFlow();
            flow.Activities.Add(new Activity());
            flow.Activities.Add(new Activity("有 空格"));
            flow.Transitions.Add(new Transition("甲", "乙") { Condition = new ReportingCondition() });
            var error = Assert.Throws<AggregateException>(() => flow.Validate());
            var messages = error.InnerExceptions.Select(e => e.Message).ToList();
            // Expected order: the nameless activity's null-name error and its Required error (no
            // pattern message for a null value), then the spaced name failing the pattern, then
            // 甲->乙 with both missing ends joined by CRLF into one message, then the condition's
            // error.
            Assert.Equal(new[]
            {
                Resources.Activity_Validate_NullNameExpection,
                new RequiredAttribute().FormatErrorMessage("Name"),
                "仅包含中文、字母、数字和下划线的字符串",
                Resources.Transition_Validate_SourceNotExist + "\r\n" + Resources.Transition_Validate_TargetNotExist,
                "条件不完整",
            }, messages);
        }
    }
}
