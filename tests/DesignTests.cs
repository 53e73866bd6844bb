/*
 * Checks what a property grid gets from the design support. This covers the choices and text
 * conversions for a transition's Condition, rebuilding a composite from an InstanceDescriptor, and
 * display names, descriptions and categories. It also covers editing through PropertyWrapper and
 * the next-step list built from an activity's leaving transitions.
 */
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Linq;
using WELDEREX.Flow.Kernel.Properties;
using Xunit;

namespace WELDEREX.Flow.Kernel.Tests
{
    public class DesignTests
    {
        /// <summary>
        /// Adds an ActivityCollection property so the second test can see it filled with the steps
        /// its leaving transitions reach.
        /// </summary>
        private class BranchingActivity : Activity
        {
            [DisplayName("离开转移")]
            public ActivityCollection Next { get; set; }
        }

        [Fact]
        public void APropertyGridSeesTheDesignNamesChoicesAndCategories()
        {
            var transition = new Transition("申请", "审批");
            var converter = TypeDescriptor.GetProperties(transition)["Condition"].Converter;
            var choices = converter.GetStandardValues().Cast<object>().ToList();
            // The choices are exactly null and one CompositeCondition; the text 复合条件 round-trips
            // to a composite, and null shows as the ConditionConverter_NullValueName resource.
            Assert.Equal(2, choices.Count);
            Assert.Single(choices.OfType<CompositeCondition>());
            Assert.Contains(null, choices);
            var composite = Assert.IsType<CompositeCondition>(converter.ConvertFrom("复合条件"));
            Assert.Equal("复合条件", converter.ConvertTo(composite, typeof(string)));
            Assert.Equal(Resources.ConditionConverter_NullValueName, converter.ConvertTo(null, typeof(string)));

            composite.Conditions.Add(new Condition());
            composite.Conditions.Add(new Condition());
            // Converting to an InstanceDescriptor and invoking it yields a new composite whose
            // Conditions equal the original two.
            var descriptor = (InstanceDescriptor)converter.ConvertTo(composite, typeof(InstanceDescriptor));
            var rebuilt = Assert.IsType<CompositeCondition>(descriptor.Invoke());
            Assert.Equal(composite.Conditions, rebuilt.Conditions);

            // The descriptor keeps the @ keys as display name and description, while writing Label
            // through it changes the transition.
            var label = new DesignExpandableConverter().GetProperties(transition)["Label"];
            Assert.Equal("@str_T_P_Label", label.DisplayName);
            Assert.Equal("@str_T_PDesc_Label", label.Description);
            Assert.Equal("应用程序数据", label.Category);
            label.SetValue(transition, "提交审批");
            Assert.Equal("提交审批", transition.Label);

            var activity = new Activity("申请");
            var wrapper = new PropertyWrapper(activity);
            var name = TypeDescriptor.GetProperties(wrapper)["Name"];
            Assert.Equal("@str_A_P_Name", name.DisplayName);
            // Values are read and written against GetPropertyOwner, which reaches the wrapped
            // activity.
            Assert.Equal("申请", name.GetValue(wrapper.GetPropertyOwner(name)));
            name.SetValue(wrapper.GetPropertyOwner(name), "填写申请");
            Assert.Equal("填写申请", activity.Name);

            Assert.Equal(Resources.str_T_PCategory_Condition, new DesignCategoryAttribute("@str_T_PCategory_Condition", typeof(Transition)).Category);
        }

        [Fact]
        public void LeavingTransitionsPropertyListsTheNextSteps()
        {
            var flow = new ProcessflowBuilder("请假", "请假流程");
            var apply = new BranchingActivity { Name = "申请" };
            flow.Activities.Add(apply);
            flow.Activities.Add(new Activity("审批") { Description = "主管审批" });
            flow.Transitions.Add(new Transition("申请", "审批"));
            flow.Transitions.Add(new Transition("申请", "撤回"));
            flow.Transitions.Add(new Transition("审批", "申请"));

            var next = (ActivityCollection)new DesignExpandableConverter().GetProperties(apply)["Next"].GetValue(apply);
            // Only transitions from 申请 count: 审批 resolves to the activity with its description,
            // while 撤回 is not an activity and appears as an entry with a null Name; 审批->申请 is left
            // out.
            Assert.Equal(new[] { "审批", null }, next.Select(a => a.Name));
            Assert.Equal("主管审批", next[0].Description);
        }
    }
}
