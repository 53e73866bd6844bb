/*
 * Holds one flow definition and checks it as a whole. The constructor makes a root activity named
 * after the flow and owned by this builder, then the activity and transition collections bound to
 * it. Validate walks those collections, gathering each object's ValidateObject tree and the
 * data-annotation rules on activity properties, and throws everything at once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using WELDEREX.Flow.Kernel.Interface;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 一个流程的定义：根活动、活动、转移和参数。根活动以流程命名，流程的第一个转移从它开始。
    /// </summary>
    public class ProcessflowBuilder : IProcessflowBuilder, IProcessflow
    {
        public ProcessflowBuilder(string name, string description)
        {
            Name = name;
            Description = description;
            // The root is not put into Activities, so the activity loop in Validate does not check
            // it.
            Root = new Activity(name) { Owner = this, Builder = this };
            Activities = new ActivityCollection(this);
            Transitions = new TransitionCollection(this);
        }

        public string Name { get; }
        public string Description { get; }
        public Activity Root { get; }
        public ActivityCollection Activities { get; }
        public TransitionCollection Transitions { get; }
        public ParameterCollection Parameters { get; set; } = new ParameterCollection();

        /// <summary>
        /// 验证每个活动和转移，以及活动属性上的验证规则；有问题时抛出包含全部问题的<see cref="AggregateException"/>。
        /// </summary>
        public void Validate()
        {
            var errors = new List<Exception>();
            foreach (Activity activity in Activities)
            {
                addErrors(activity.Validate(this), errors);
                var results = new List<ValidationResult>();
                // Passing true checks every validation attribute on the activity's properties, not
                // only Required; each failure becomes a ValidationException naming the activity.
                Validator.TryValidateObject(activity, new ValidationContext(activity), results, true);
                foreach (ValidationResult result in results)
                {
                    errors.Add(new ValidationException(result, null, activity));
                }
            }
            foreach (Transition transition in Transitions)
            {
                addErrors(transition.Validate(this), errors);
            }
            // Errors keep their order: each activity's own errors, then its attribute errors, then
            // all transition errors; with none, nothing is thrown.
            if (errors.Count > 0)
            {
                throw new AggregateException(Properties.Resources.ProcessflowBuilder_Validate_Failed, errors);
            }
        }

        /// <summary>
        /// Depth-first: a node's Error comes before those of its inner objects, and a null node
        /// adds nothing.
        /// </summary>
        private static void addErrors(ValidateObject validateObject, List<Exception> errors)
        {
            if (validateObject == null)
            {
                return;
            }
            if (validateObject.Error != null)
            {
                errors.Add(validateObject.Error);
            }
            foreach (ValidateObject inner in validateObject.InnerObjects)
            {
                addErrors(inner, errors);
            }
        }
    }
}
