/*
 * Models one step of a process flow: its name, display alias, run modes, join and split types, and
 * the flow and builder it belongs to, plus async hooks that run around the step. Callers subscribe
 * handlers to the enter, execute, exit, compensate and query events. EnterAsync, ExecuteAsync and
 * ExitAsync start every handler and wait for all of them, while CanEnterAsync and CanExitAsync
 * await handlers one at a time and stop at the first refusal. Owner and Builder stay out of
 * serialization and are filled when an ActivityCollection that has a builder takes the activity
 * in. GetAllActivitys scans loaded extension assemblies to build the designer's list of creatable
 * activity types.
 */
using WELDEREX.Flow.Kernel.Enums;
using WELDEREX.Flow.Kernel.Interface;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// Subclasses do not inherit Visible = false from here, because GetAllActivitys reads only a
    /// DesignAttribute declared on the subclass itself.
    /// </summary>
    [Serializable]
    [Design("@str_A_Name", "@str_A_Desc", Visible = false)]
    public class Activity : IActivityRow, IValidate
    {
        public Activity()
        {
        }
        public Activity(string name)
        {
            // Goes through the Name setter, so a null or empty name leaves the activity unnamed.
            Name = name;
        }
        /// <summary>
        /// These are the arguments handed to compensate handlers. They carry the compensation
        /// source and, only through the second CompensateAsync overload, the flow's data items;
        /// with the first overload DataItems stays null.
        /// </summary>
        public class CompensateSourceEventArgs : EventArgs
        {
            private DataItemCollection dataItems;

            public CompensateSourceEventArgs(CompensateSource source)
            {
                Source = source;
            }

            public CompensateSource Source { get; }
            public DataItemCollection DataItems { get => dataItems; set => dataItems = value; }
        }

        #region 属性

        /// <summary>
        /// 图形对象的<see cref="IProcessflow"/>标识。
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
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

        /// <summary>
        /// 活动名称。
        /// </summary>
        [Design("@str_A_P_Name", "@str_A_PDesc_Name")]
        [Category("基本信息")]
        [PatternRule("^[a-zA-Z\\u4e00-\\u9fa5_0-9]+$", "仅包含中文、字母、数字和下划线的字符串")]
        [Required]//验证器
        [DataMember]
        public string Name
        {
            get => name;
            set
            {
                // A null or empty value is ignored and the previous name is kept, so this setter
                // cannot make a named activity unnamed. Validate therefore sees an empty name only
                // on an activity that was never given one.
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (name != value)
                {
                    name = value;
                }
            }
        }

        [Design("显示名称", "步骤的公开名称")]
        [Category("基本信息")]
        [DataMember]
        public string Alias
        {
            // Falls back to Name while no distinct alias is stored. Example: Name "Weld" with
            // _alias null or "Weld" gives "Weld"; with _alias "Seam" it gives "Seam".
            get { return string.IsNullOrEmpty(_alias) || _alias == Name ? Name : _alias; }
            set
            {
                // Compares against the computed Alias, not the field. With Name "Weld" and no
                // alias, setting "Weld" stores nothing, so the alias keeps following later renames
                // of Name.
                if (Alias != value)
                {
                    _alias = value;
                }
            }
        }

        /// <summary>
        /// 活动的描述。
        /// </summary>
        [DataMember]
        [Design("@str_A_P_Description", "@str_A_PDesc_Description")]
        [Category("基本信息")]
        public string Description
        {
            get => description;
            set
            {
                if (description != value)
                {
                    description = value;
                }
            }
        }

        /// <summary>
        /// 活动运行模式。是一个<see cref="ActivityRunMode"/>的枚举值。
        /// </summary>
        /// <seealso cref="ActivityRunMode"/>
        /// <remarks>
        /// 	<para>活动运行模式规定了活动是自动执行，还是由用户驱动来执行。活动运行有两个模式：人工运行和自动运行。</para>
        /// 	<para>当<see cref="EnterMode"/>、<see cref="ExitMode"/>为不同运行模式时，用户可以将TaskData类型意向工作列表中选择意向任务来驱动活动离开状态。</para>
        /// </remarks>
        [DataMember]
        [Design("@str_A_P_EnterMode", "@str_A_PDesc_EnterMode")]
        [Category("基本信息")]
        [Required]
        public virtual ActivityRunMode EnterMode
        {
            get => enterMode;
            set
            {
                if (enterMode != value)
                {
                    enterMode = value;
                }
            }
        }

        /// <summary>
        /// 活动离开运行模式。是一个<see cref="ActivityRunMode"/>的枚举值。
        /// </summary>
        [DataMember]
        [Design("@str_A_P_ExitMode", "@str_A_PDesc_ExitMode")]
        [Category("基本信息")]
        [Required]
        public virtual ActivityRunMode ExitMode
        {
            get => exitMode;
            set
            {
                if (exitMode != value)
                {
                    exitMode = value;
                }
            }
        }


        /// <summary>
        /// 合并模式。是一个<see cref="TransitionJoinType"/>的枚举值。
        /// </summary>
        [DataMember]
        [Design("@str_A_P_JoinType", "@str_A_PDesc_JoinType")]
        [Category("基本信息")]
        [Required]
        public virtual TransitionJoinType JoinType
        {
            get => joinType;
            set
            {
                if (joinType != value)
                {
                    joinType = value;
                }
            }
        }


        /// <summary>
        /// 活动拆分类型。是一个<see cref="TransitionSplitType"/>的枚举值。
        /// </summary>
        [DataMember]
        [Design("@str_A_P_SplitType", "@str_A_PDesc_SplitType")]
        [Category("基本信息")]
        [Required]
        public virtual TransitionSplitType SplitType
        {
            get => splitType;
            set
            {
                if (splitType != value)
                {
                    splitType = value;
                }
            }
        }

        /// <summary>
        /// 号段。
        /// </summary>
        [DataMember]
        [Browsable(false)]
        [XmlIgnore]
        public virtual string LevelCode { get => levelCode; set { if (levelCode != value) { levelCode = value; } } }

        /// <summary>
        /// 活动所属的流程。此属性为内部使用。
        /// </summary>
        /// <value>The owner.</value>
        [Browsable(false)]
        [XmlIgnore]
        [System.Text.Json.Serialization.JsonIgnore]
        public virtual IProcessflow Owner
        {
            get => owner;
            set
            {
                // Set by ActivityCollection when it takes the activity in, together with Builder,
                // to the same builder object.
                if (owner != value)
                {
                    owner = value;
                }
            }
        }
        #endregion
        #region 字段
        private string _alias;
        /// <summary>
        /// Kept out of binary serialization, and the Owner property is ignored by the XML and JSON
        /// serializers, so a deserialized activity has no owner until something sets it again.
        /// </summary>
        [NonSerialized()]
        private IProcessflow owner;
        private string name;//活动名称。
        private string description;//活动的描述。
        /// <summary>
        /// Defaults for a new activity: it joins with XOR and enters and exits automatically. The
        /// split type starts at its enum's default value.
        /// </summary>
        private TransitionJoinType joinType = TransitionJoinType.JoinXOR;
        private TransitionSplitType splitType;
        [NonSerialized()]
        private ProcessflowBuilder builder;
        private ActivityRunMode enterMode = ActivityRunMode.Automatic;//活动输入运行模式
        private ActivityRunMode exitMode = ActivityRunMode.Automatic;//活动输出运行模式
        /// <summary>
        /// The default "00" is kept as a string; the field is written only through LevelCode.
        /// </summary>
        private string levelCode = "00"; //是否为虚节点.0:实节点,10:中途节点，11:起始节点，12:结束虚节点，13:中途虚节点
        #endregion

        #region 出入事件
        /// <summary>
        /// Each handler is called through DynamicInvoke in subscription order and must return a
        /// Task. The tasks then run side by side, and the returned task completes when all of them
        /// have. With no subscribers, Task.WhenAll over an empty array gives an already completed
        /// task. If a handler throws before returning its task, the exception comes out of
        /// DynamicInvoke wrapped in a TargetInvocationException, and the remaining handlers never
        /// start.
        /// </summary>
        public virtual Task EnterAsync(ProcessflowEventArgs args)
        {
            var list = new List<Task>();
            //执行进入事件
            if (OnEnterAsync != null)
            {
                foreach (var handler in OnEnterAsync.GetInvocationList())
                {
                    list.Add((Task)handler.DynamicInvoke(this, args));
                }
            }
            return Task.WhenAll(list.ToArray());
        }
        /// <summary>
        /// Same pattern as EnterAsync, applied to the OnExecuteAsync handlers.
        /// </summary>
        public virtual Task ExecuteAsync(ProcessflowEventArgs args)
        {
            var list = new List<Task>();
            //执行运行事件
            if (OnExecuteAsync != null)
            {
                foreach (var handler in OnExecuteAsync.GetInvocationList())
                {
                    list.Add((Task)handler.DynamicInvoke(this, args));
                }
            }
            return Task.WhenAll(list.ToArray());
        }
        /// <summary>
        /// Same pattern as EnterAsync, applied to the OnExitAsync handlers.
        /// </summary>
        public virtual Task ExitAsync(ProcessflowEventArgs args)
        {
            var list = new List<Task>();
            //执行退出事件
            if (OnExitAsync != null)
            {
                foreach (var handler in OnExitAsync.GetInvocationList())
                {
                    list.Add((Task)handler.DynamicInvoke(this, args));
                }
            }
            return Task.WhenAll(list.ToArray());
        }
        /// <summary>
        /// 补偿
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        protected internal virtual Task CompensateAsync(CompensateSource source)
        {
            // With no subscribers nothing is allocated and a completed task is returned.
            if (OnCompensateAsync == null)
            {
                return Task.CompletedTask;
            }
            // Handlers receive a CompensateSourceEventArgs rather than ProcessflowEventArgs; with
            // this overload its DataItems is null.
            var compensateArgs = new CompensateSourceEventArgs(source);
            var list = new List<Task>();
            //执行补偿事件
            if (OnCompensateAsync != null)
            {
                foreach (var handler in OnCompensateAsync.GetInvocationList())
                {
                    list.Add((Task)handler.DynamicInvoke(this, compensateArgs));
                }
            }
            return Task.WhenAll(list.ToArray());
        }
        /// <summary>
        /// 补偿带DataItems参数
        /// </summary>
        /// <param name="source"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        protected internal virtual Task CompensateAsync(CompensateSource source, ProcessflowEventArgs args)
        {
            if (OnCompensateAsync == null)
            {
                return Task.CompletedTask;
            }
            // Copies the reference to args.DataItems, so compensate handlers see, and can change,
            // the same data item collection as the caller.
            var compensateArgs = new CompensateSourceEventArgs(source) { DataItems = args.DataItems };
            var list = new List<Task>();
            //执行补偿事件
            if (OnCompensateAsync != null)
            {
                foreach (var handler in OnCompensateAsync.GetInvocationList())
                {
                    list.Add((Task)handler.DynamicInvoke(this, compensateArgs));
                }
            }
            return Task.WhenAll(list.ToArray());
        }

        /// <summary>
        /// 获取或设置一个值。是否允许进入活动，由调用CanEnter时，接受参数并得到返回值。
        /// </summary>
        public virtual async Task<bool> CanEnterAsync(ProcessflowEventArgs args)
        {
            if (QueryEnterAsync == null)
            {
                //没有处理者，返回true
                return true;
            }
            // Handlers run one after another, each awaited before the next starts, and all of them
            // share this one cancel-args object. The first handler that returns false ends the
            // query with false, and later handlers do not run. If every handler returns true, the
            // answer is the negation of e.Cancel, so a handler can also veto by setting Cancel.
            // Example: handler A sets Cancel and returns true, then handler B returns true; the
            // result is false.
            var e = new ProcessflowCancelEventArgs(false) { DataItems = args.DataItems };
            //执行运行事件
            if (QueryEnterAsync != null)
            {
                foreach (var handler in QueryEnterAsync.GetInvocationList())
                {
                    var result = await (Task<bool>)handler.DynamicInvoke(this, e);
                    if (result == false)
                    {
                        return result;
                    }
                }
            }
            return !e.Cancel;
        }
        /// <summary>
        /// 获取或设置一个值。是否允许离开活动，由调用CanLeave时，接受参数并得到返回值。
        /// </summary>
        public virtual async Task<bool> CanExitAsync(ProcessflowEventArgs args)
        {
            // Follows the same rules as CanEnterAsync, using the QueryExitAsync handlers: no
            // subscribers allows leaving, the first false stops the query, and otherwise Cancel
            // decides.
            if (QueryExitAsync == null)
            {
                return true;
            }
            var e = new ProcessflowCancelEventArgs(false) { DataItems = args.DataItems };
            //执行运行事件
            if (QueryExitAsync != null)
            {
                foreach (var handler in QueryExitAsync.GetInvocationList())
                {
                    var result = await (Task<bool>)handler.DynamicInvoke(this, e);
                    if (result == false)
                    {
                        return result;
                    }
                }
            }
            return !e.Cancel;
        }
        /// <summary>
        /// 获取或设置一个值。当应用程序进入某个活动时引发的事件
        /// </summary>
        public event FlowEventHandler OnEnterAsync;
        /// <summary>
        /// 获取或设置一个值。当应用程序在运行中执行某个活动时引发的事件。
        /// </summary>
        public event FlowEventHandler OnExecuteAsync;
        /// <summary>
        /// 获取或设置一个值。当应用程序离开某个活动时引发的事件
        /// </summary>
        public event FlowEventHandler OnExitAsync;
        /// <summary>
        /// Raised only through the CompensateAsync overloads; its handlers get a
        /// CompensateSourceEventArgs as their second argument.
        /// </summary>
        public event FlowEventHandler OnCompensateAsync;
        /// <summary>
        /// 获取或设置一个值。是否允许进入活动，处理一个事件，由应用程序调用CanEnter方法做出响应。
        /// </summary>
        public event FlowCancelEventHandler QueryEnterAsync;
        /// <summary>
        /// 获取或设置一个值。是否允许离开活动，处理一个事件，由应用程序调用CanLeave方法做出响应。
        /// </summary>
        public event FlowCancelEventHandler QueryExitAsync;
        #endregion
        #region IValidate 成员

        /// <summary>
        /// Returns null when the activity has a name, which means no problem was found. Otherwise
        /// it returns a ValidateObject for this activity, with an Exception carrying the resource
        /// message as its Error.
        /// </summary>
        public virtual ValidateObject Validate(ProcessflowBuilder builder)
        {
            ValidateObject result = null;
            if (string.IsNullOrEmpty(name))
            {
                result = new ValidateObject(this);
                result.Error = new Exception(Properties.Resources.Activity_Validate_NullNameExpection);
            }
            return result;
        }
        #endregion
        /// <summary>
        /// Builds the designer's list of choices. Only assemblies marked with
        /// ProcessflowExtentionAttribute whose IsProcessflowExtention is set are scanned. Each type
        /// deriving from Activity (Activity itself excluded) yields a fresh instance from its
        /// public parameterless constructor, so every listed type needs one. A last entry whose
        /// value is null stands for no selection. Two entries with the same key make Dictionary.Add
        /// throw an ArgumentException.
        /// </summary>
        internal static System.ComponentModel.TypeConverter.StandardValuesCollection GetAllActivitys()
        {
            var dic = new Dictionary<string, object>();
            var assemblys = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var assembly in assemblys)
            {
                if (Attribute.GetCustomAttribute(assembly, typeof(ProcessflowExtentionAttribute)) is not ProcessflowExtentionAttribute attribute || !attribute.IsProcessflowExtention)
                {
                    continue;
                }

                foreach (var type in assembly.GetTypes())
                {
                    if (type.IsSubclassOf(typeof(Activity)))
                    {
                        // Passing false reads only the attribute declared on the type itself. A
                        // type with its own DesignAttribute is listed under its localized Name,
                        // and only when Visible; a type without one is listed under its type name.
                        if (Attribute.GetCustomAttribute(type, typeof(DesignAttribute), false) is DesignAttribute designAttribute)
                        {
                            if (designAttribute.Visible)
                            {
                                dic.Add(DesignResourceHelper.GetString(assembly, designAttribute.Name), type.InvokeMember("",
                                    System.Reflection.BindingFlags.CreateInstance,
                                    null, null, null));
                            }
                            continue;
                        }
                        dic.Add(type.Name, type.InvokeMember("", System.Reflection.BindingFlags.CreateInstance, null, null, null));
                    }
                }
            }
            dic.Add(Properties.Resources.ConditionConverter_NullValueName, null);
            // The keys are dropped: the collection holds just the instances and the trailing null.
            return new System.ComponentModel.TypeConverter.StandardValuesCollection(dic.Values);
        }
    }
}
