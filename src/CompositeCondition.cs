/*
 * Combines child conditions into one result with And or Or, then applies its own NOT. Eval visits
 * the children in order and stops at the first result that decides the operator; otherwise any
 * Unknown child makes the whole result Unknown. Setting Owner passes the new owner down to the
 * current children. The array constructor lets designer serialization rebuild an instance from its
 * children.
 */
using WELDEREX.Flow.Kernel.Enums;
using WELDEREX.Flow.Kernel.Interface;
using System;
using System.ComponentModel;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// 复合条件
    /// </summary>
    [Serializable]
    [Design("复合条件", " 复合条件，对一组条件进行逻辑“与”“或”操作")]
    public class CompositeCondition : Condition
    {
        private BuOperator op;
        /// <summary>
        /// Starts empty, and an empty composite evaluates to Unknown.
        /// </summary>
        private ConditionCollection conds = new ConditionCollection();

        public CompositeCondition() : base() { }

        /// <summary>
        /// 以一组条件构造复合条件，设计器序列化时经<see cref="System.ComponentModel.Design.Serialization.InstanceDescriptor"/>调用。
        /// </summary>
        public CompositeCondition(Condition[] conditions) : base()
        {
            foreach (Condition cond in conditions)
                conds.Add(cond);
        }

        /// <summary>
        /// 条件所属的<see cref="IProcessflow"/>对象。
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [JsonIgnore]
        public override IProcessflow Owner
        {
            get => base.Owner;
            set
            {
                if (base.Owner != value)
                {
                    base.Owner = value;
                    // Only the children present at this moment are updated; conditions added later
                    // keep their own Owner.
                    foreach (Condition cond in Conditions)
                        cond.Owner = value;
                }
            }
        }


        /// <summary>
        /// Examples: And over [True, Unknown, True] has no False, so the flag makes it Unknown. And
        /// over [Unknown, False] returns False at the second child. Or over [False, Unknown, True]
        /// returns True at the third child despite the earlier Unknown. Or over [False, False] ends
        /// with the last child's False. NOT is applied to every result returned after the empty
        /// check.
        /// </summary>
        public override ConditionResult Eval(ProcessflowEventArgs args)
        {
            if (conds.Count == 0)
            {
                return ConditionResult.ConditionUnknown;
            }
            // m_Result is shared with the base class. It is overwritten by each child's result and
            // ends up holding the combined value before NOT is applied.
            m_Result = ConditionResult.ConditionUnknown;
            bool blnUnknown = false;
            foreach (Condition cond in conds)
            {
                m_Result = cond.Eval(args);
                switch (m_Result)
                {
                    case ConditionResult.ConditionFalse:
                        if (op == BuOperator.And)
                        {
                            return NOTOperator(m_Result);
                        }
                        break;
                    case ConditionResult.ConditionTrue:

                        if (op == BuOperator.Or)
                        {
                            return NOTOperator(m_Result);
                        }
                        break;
                    case ConditionResult.ConditionUnknown:
                        blnUnknown = true;
                        break;
                }
            }
            if (blnUnknown) { m_Result = ConditionResult.ConditionUnknown; }
            //判断是否有Not，在判断Result的值
            return NOTOperator(m_Result);
        }


        [Design("@str_CompositeC_P_Conditions", "@str_CompositeC_PDesc_Conditions")]
        public ConditionCollection Conditions
        {
            // Replacing the collection does not re-own it: the children of the new collection keep
            // whatever Owner they had.
            get => conds; set
            {
                if (conds != value)
                {
                    conds = value;
                }
            }
        }


        [Design("@str_CompositeC_P_Operator", "@str_CompositeC_PDesc_Operator")]
        public BuOperator Operator
        {
            get => op; set
            {
                if (op != value)
                {
                    op = value;
                }
            }
        }
    }
}
