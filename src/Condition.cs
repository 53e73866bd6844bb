/*
 * Base condition attached to a transition. Eval starts from True and lets OnEval handlers
 * overwrite the result through ConditionEvalArgs; NOTOperator then swaps True and False when NOT
 * is set. Subclasses such as CompositeCondition override the parameterized Eval and reuse
 * NOTOperator and the m_Result field. Owner and Transition stay out of serialization.
 */
using WELDEREX.Flow.Kernel.Enums;
using WELDEREX.Flow.Kernel.Interface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 条件
    /// </summary>
    [Serializable]
    [Design("@str_C_Name", "@str_C_Desc")]
    public class Condition : ICondition, IValidate
    {
        /// <summary>
        /// Result starts at the value passed in, which is True in both Eval methods. Every handler
        /// works on the same args object, so the last write wins.
        /// </summary>
        public class ConditionEvalArgs : EventArgs
        {
            public Dictionary<string, object> DataItems;
            public ConditionEvalArgs(ConditionResult result)
            {
                Result = result;
            }
            public ConditionResult Result { get; set; }
        }
        [NonSerialized()]
        private Transition transition;

        /// <summary>
        /// 条件所属的转移。
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        [Browsable(false)]
        public virtual Transition Transition { get => transition; set => transition = value; }

        #region IValidate 成员

        /// <summary>
        /// The base condition reports no problems.
        /// </summary>
        public virtual ValidateObject Validate(ProcessflowBuilder builder)
        {
            return null;
        }

        #endregion
        /// <summary>
        /// 当应用程序使用此条件求值时发生。
        /// </summary>
        public event EventHandler OnEval;

        #region 值
        protected string label;
        protected bool not;
        [NonSerialized()]
        protected IProcessflow m_Owner;

        [Design("@str_C_P_Label", "@str_C_PDesc_Label")]
        [Category("基本信息")]
        [DataMember]
        public virtual string Label { get => label; set { if (label != value) { label = value; } } }
        /// <summary>
        /// NOT运算符，指示是否对求出的条件取反。
        /// </summary>
        [Design("@str_C_P_Not", "@str_C_PDesc_Not")]
        [Category("条件")]
        [DataMember]
        public virtual bool NOT { get => not; set { if (not != value) { not = value; } } }

        [Browsable(false)]
        [XmlIgnore]
        [JsonIgnore]
        public virtual IProcessflow Owner { get => m_Owner; set => m_Owner = value; }
        #endregion
        #region functions
        /// <summary>
        /// With no handlers this returns True, or False when NOT is set, and leaves m_Result
        /// untouched.
        /// </summary>
        protected internal virtual ConditionResult Eval()
        {
            ConditionEvalArgs e = new ConditionEvalArgs(ConditionResult.ConditionTrue);
            if (OnEval != null)
            {
                OnEval(this, e);
            }
            return NOTOperator(e.Result);
        }
        /// <summary>
        /// 求条件是否满足。
        /// </summary>
        /// <param name="args"></param>
        /// <returns>具体条件求值结果。</returns>
        public virtual ConditionResult Eval(ProcessflowEventArgs args)
        {
            // Unlike the parameterless Eval, this updates m_Result only when a handler is present.
            // With none, it returns the previous m_Result, which is Unknown for a new condition.
            // Example: a fresh condition with NOT set and no handlers gives Unknown here but False
            // from the parameterless overload.
            ConditionEvalArgs e = new ConditionEvalArgs(ConditionResult.ConditionTrue);
            // Handlers read flow data through e.DataItems, which refers to the same object as
            // args.DataItems.
            e.DataItems = args.DataItems;
            if (this.OnEval != null)
            {
                OnEval(this, e);
                m_Result = e.Result;
            }
            return NOTOperator(m_Result);
        }

        /// <summary>
        /// 调整求值结果，根据NOT属性值
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        protected ConditionResult NOTOperator(ConditionResult result)
        {
            // With NOT off, every value passes unchanged, Unknown included. With NOT on, True and
            // False swap and any other value becomes Unknown.
            if (!not)
            {
                return result;
            }
            switch (result)
            {
                case ConditionResult.ConditionFalse:
                    return ConditionResult.ConditionTrue;
                case ConditionResult.ConditionTrue:
                    return ConditionResult.ConditionFalse;
                default:
                    return ConditionResult.ConditionUnknown;
            }
        }
        #endregion
        /// <summary>
        /// Holds the last evaluated result and starts at Unknown.
        /// </summary>
        protected ConditionResult m_Result = ConditionResult.ConditionUnknown;

        public Condition()
        {
        }
    }

}
