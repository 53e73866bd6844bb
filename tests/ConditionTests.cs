/*
 * Checks that conditions, composite conditions and transitions evaluate against the data items the
 * caller passes, including NOT, three-valued And/Or results and a transition's veto handler.
 */
using WELDEREX.Flow.Kernel.Enums;
using Xunit;

namespace WELDEREX.Flow.Kernel.Tests
{
    public class ConditionTests
    {
        /// <summary>
        /// Builds a condition whose handler always reports the given result.
        /// </summary>
        private static Condition Decide(ConditionResult result)
        {
            var condition = new Condition();
            condition.OnEval += (sender, e) => ((Condition.ConditionEvalArgs)e).Result = result;
            return condition;
        }

        [Fact]
        public void ConditionsAndTransitionsEvaluateFromTheCallersData()
        {
            var args = new ProcessflowEventArgs();
            args.DataItems["days"] = 5;
            var longLeave = new Condition();
            longLeave.OnEval += (sender, e) =>
            {
                var evalArgs = (Condition.ConditionEvalArgs)e;
                evalArgs.Result = (int)evalArgs.DataItems["days"] > 3 ? ConditionResult.ConditionTrue : ConditionResult.ConditionFalse;
            };
            Assert.Equal(ConditionResult.ConditionTrue, longLeave.Eval(args));
            // NOT inverts the handler's result, so ConditionTrue comes back as ConditionFalse.
            var shortLeave = new Condition { NOT = true };
            shortLeave.OnEval += (sender, e) => ((Condition.ConditionEvalArgs)e).Result = ConditionResult.ConditionTrue;
            Assert.Equal(ConditionResult.ConditionFalse, shortLeave.Eval(args));

            var unknown = Decide(ConditionResult.ConditionUnknown);
            var no = Decide(ConditionResult.ConditionFalse);
            // And, with no Operator set: True and Unknown give Unknown, while Unknown and False
            // give False, so one false part decides.
            Assert.Equal(ConditionResult.ConditionUnknown, new CompositeCondition(new[] { longLeave, unknown }).Eval(args));
            Assert.Equal(ConditionResult.ConditionFalse, new CompositeCondition(new[] { unknown, no }).Eval(args));
            // Or: Unknown or True gives True, while False or Unknown stays Unknown; NOT on
            // And(False, Unknown) = False turns it into True.
            Assert.Equal(ConditionResult.ConditionTrue, new CompositeCondition(new[] { unknown, longLeave }) { Operator = BuOperator.Or }.Eval(args));
            Assert.Equal(ConditionResult.ConditionUnknown, new CompositeCondition(new[] { no, unknown }) { Operator = BuOperator.Or }.Eval(args));
            Assert.Equal(ConditionResult.ConditionTrue, new CompositeCondition(new[] { no, unknown }) { NOT = true }.Eval(args));

            var transition = new Transition("申请", "审批");
            // A transition without a condition evaluates true; with a condition it follows that
            // condition's result.
            Assert.True(transition.Eval(args));
            transition.Condition = no;
            Assert.False(transition.Eval(args));
            transition.Condition = longLeave;
            Assert.True(transition.Eval(args));
            // Setting Cancel in QueryEval makes Eval false even though the condition (days = 5 >
            // 3) is true.
            transition.QueryEval += (sender, e) => e.Cancel = ((ProcessflowCancelEventArgs)e).DataItems["days"] is 5;
            Assert.False(transition.Eval(args));
        }
    }
}
