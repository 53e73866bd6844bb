/*
 * Represents a link in a process flow from one activity to another. The link is stored as the
 * source and sink activity names, and is resolved to activity objects only through InitActivity,
 * since the object references are not serialized. Eval decides whether the link can be taken: a
 * QueryEval subscriber may veto it, and otherwise the attached Condition decides. Equality,
 * hashing and the label fallback all rest on the source and sink names. Validate checks both names
 * against a builder and folds in the condition's own validation.
 */
using System;
using System.ComponentModel;
using WELDEREX.Flow.Kernel.Enums;
using WELDEREX.Flow.Kernel.Interface;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace WELDEREX.Flow.Kernel
{
    [Serializable]
    [DesignAttribute("@str_T_Name", "@str_T_Desc",Visible = false)]
    [DefaultProperty("Label")]
    public class Transition : ITransition, IValidate
    {
        /// <summary>
        /// Resolved activity ends. They are not serialized, so after loading they stay null until
        /// InitActivity runs, while source and sink keep the names.
        /// </summary>
        [NonSerialized] protected Activity from, to;
        [NonSerialized] private IProcessflow owner;
        private string source, sink, label;
        private Condition condition;
        [NonSerialized] private ProcessflowBuilder builder = null;      
        [Browsable(false),XmlIgnore,JsonIgnore]
        public virtual ProcessflowBuilder Builder
        {
            get => builder;
            set
            {
                if (builder != value)
                {
                    builder = value;
                }
            }
        }
       

        protected internal void InitActivity(Activity from, Activity to)
        {
            this.from = from;
            this.to = to;
        }

        /// <summary>
        /// 是否启动验证
        /// </summary>
        public event CancelEventHandler QueryEval;

        /// <summary>
        /// 对条件表达式求值
        /// </summary>
        /// <param name="args">参数</param>
        /// <returns>true,表示条件为真,false表示条件不成立</returns>
        public bool Eval(ProcessflowEventArgs args)
        {
            // Subscribers get a fresh cancel-args object carrying the caller's data items. Cancel
            // starts false, so the veto only happens if a handler sets it.
            if (QueryEval != null)
            {
                ProcessflowCancelEventArgs e = new ProcessflowCancelEventArgs(false);
                e.DataItems = args.DataItems;

                QueryEval(this, e);
                //如果终止验证,返回表达式结果为false
                if (e.Cancel)
                {
                    return false;
                }
            }

            // A link without a condition is passable unless vetoed above. With a condition, only
            // ConditionTrue counts, so any other result blocks the link.
            if (condition == null)
            {
                return true;
            }
            return condition.Eval(args) == ConditionResult.ConditionTrue;
        }
        public Transition() { }

        public Transition(string source, string sink)
        {
            this.source = source;
            this.sink = sink;
        }

        /// <summary>
        /// 获取连接的源
        /// </summary>
        [Browsable(false),XmlIgnore,JsonIgnore]
        public virtual IActivityRow From
        {
            get { return from; }
        }

        /// <summary>
        /// 获取连接的目标
        /// </summary>
        [Browsable(false), XmlIgnore,JsonIgnore]
        public virtual IActivityRow To
        {
            get { return to; }
        }

        /// <summary>
        /// 条件
        /// </summary>
        [DesignCategory("@str_T_PCategory_Condition", typeof(Transition)),
        TypeConverter(typeof(ConditionConverter)),
        DesignAttribute("@str_T_P_Condition", "@str_T_PDesc_Condition"),DataMember,
        System.ComponentModel.Category("条件")]
        public virtual Condition Condition
        {
            get => condition;
            set
            {
                if (condition != value)
                {
                    condition = value;

                    //设置条件的连接.
                    if (condition != null)
                    {
                        // Gives the new condition a back reference to this link; the inequality
                        // check above skips this when the same condition is assigned again.
                        condition.Transition = this;                        
                    }
                }
            }
        }

        /// <summary>
        /// 唯一标识
        /// </summary>
        [DesignAttribute("@str_T_P_Label", "@str_T_PDesc_Label"), Category("基本信息"), DataMember]
        public virtual string Label
        {
            get
            {
                // The label is derived once and cached in the field. A condition label wins,
                // otherwise the ends are used, so source A and sink B give "A->B". Later changes
                // to Source, Sink or Condition don't refresh a cached label.
                if (string.IsNullOrEmpty(label))
                {
                    if (condition != null && !string.IsNullOrEmpty(condition.Label))
                    {
                        label = condition.Label;
                    }
                    else
                    {
                        label = string.Format("{0}->{1}", source, sink);
                    }
                }
                return label;
            }
            set
            {
                // Null or empty values are ignored, so a label once set or cached cannot be
                // cleared back to the derived form through this setter.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (label != value)
                {
                    label = value;
                }
            }
        }

        /// <summary>
        /// 所属的过程
        /// </summary>
        [Browsable(false), XmlIgnore,JsonIgnore]
        public virtual IProcessflow Owner
        {
            get => owner;
            set
            {
                if (owner != value)
                {
                    owner = value;
                }
            }
        }

        /// <summary>
        /// 获取或设置连接头
        /// </summary>
        [DesignAttribute("@str_T_P_Source", "@str_T_PDesc_Source"), DataMember, 
        System.ComponentModel.ReadOnly(true), System.ComponentModel.Category("环节")]
        public virtual string Source
        {
            get => source;
            set
            {
                if (source != value)
                {
                    source = value;
                }
            }
        }

        /// <summary>
        /// 获取或设置连接尾
        /// </summary>
        [DesignAttribute("@str_T_P_Sink", "@str_T_PDesc_Sink"), DataMember, 
        System.ComponentModel.ReadOnly(true), System.ComponentModel.Category("环节")]
        public virtual string Sink
        {
            get => sink;
            set
            {
                if (sink != value)
                {
                    sink = value;
                }
            }
        }

        public override bool Equals(object obj)
        {
            // Equality needs the exact same runtime type and then compares only the source and
            // sink names. Label and condition are ignored, so two links A->B with different
            // conditions are equal.
            if (obj == null || GetType() != obj.GetType()) return false;
            Transition t = (Transition)obj;
            if (t.source == source && t.sink == sink)
            {
                return true;
            }
            return false;
        }

        public override int GetHashCode()
        {
            // A null source or sink, as the parameterless constructor leaves them, hashes as 0.
            // XOR also gives A->B and B->A the same hash.
            return (source?.GetHashCode() ?? 0) ^ (sink?.GetHashCode() ?? 0);
        }

        public static bool operator ==(Transition x, Transition y)
        {
            // object.Equals is used rather than == to test for null without recursing into this
            // operator. Two nulls are equal; one null is not. Unlike Equals, no type check is
            // made.
            if (object.Equals(x, null) || object.Equals(y, null))
                return object.Equals(x, null) && object.Equals(y, null);
            else
            {
                return x.source == y.source && x.sink == y.sink;
            }
        }

        public static bool operator !=(Transition x, Transition y)
        {
            return !(x == y);
        }

        #region IValidate 成员
        public virtual ValidateObject Validate(ProcessflowBuilder builder)
        {
            ValidateObject vo = null;
            string err = null;
            // An end counts as present if the builder has an activity of that name or if it names
            // the root. Each missing-end message is traced as well as collected.
            if (builder.Activities[source] == null && builder.Root.Name != source)
            {
                err = Properties.Resources.Transition_Validate_SourceNotExist;
                System.Diagnostics.Trace.WriteLine(Properties.Resources.Transition_Validate_SourceNotExist);
            }
            if (builder.Activities[sink] == null && builder.Root.Name != sink)
            {
                if (string.IsNullOrEmpty(err))
                {
                    err = Properties.Resources.Transition_Validate_TargetNotExist;
                }
                else
                {
                    // When both ends are missing, the two messages are joined by CRLF into one
                    // error text.
                    err = String.Format("{0}\r\n{1}", err, Properties.Resources.Transition_Validate_TargetNotExist);
                }
                System.Diagnostics.Trace.WriteLine(Properties.Resources.Transition_Validate_TargetNotExist);
            }

            // An error object is created only when an end is missing; otherwise vo stays null.
            if (vo == null && !string.IsNullOrEmpty(err))
            {
                vo = new ValidateObject(this);
                vo.Error = new Exception(err);
            }

            // With no endpoint error, the condition's result is returned as is. With one, a
            // non-null condition result is nested under this link's error. A null return means
            // nothing was found.
            if (condition != null)
            {
                ValidateObject voConditionObject = condition.Validate(builder);

                if (vo == null)
                {
                    vo = voConditionObject;
                }
                else if(voConditionObject != null)
                {
                    vo.InnerObjects.Add(voConditionObject);
                }
            }

            return vo;
        }
        #endregion
    }
}
