/*
 * Carries the flow's working data as a string-keyed dictionary, with well-known keys for the
 * track, instance, status, application data, user choice, current task, current activity and end
 * flag. The hiding indexer returns null for a missing key instead of throwing, and each typed
 * property reads and writes its key through it. Keys compare with the default string comparer, so
 * case matters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WELDEREX.Flow.Kernel
{
    [Serializable]
    public class DataItemCollection : System.Collections.Generic.Dictionary<string, object>
    {
        /// <summary>
        /// 流程跟踪
        /// </summary>
        [DataMember]
        public const string cFlowTrack = "FlowTrack";
        /// <summary>
        /// 流程实例
        /// </summary>
        [DataMember]
        public const string cFlowInstance = "FlowInstance";
        /// <summary>
        /// 当前流程实例的状态
        /// </summary>
        [DataMember]
        public const string cCurrentStatus = "CurrentStatus";
        /// <summary>
        /// 应用程序数据
        /// </summary>
        [DataMember]
        public const string cApplicationData = "ApplicationData";
        /// <summary>
        /// 用户选择
        /// </summary>
        [DataMember]
        public const string cUserChoice = "UserChoice";
        /// <summary>
        /// Key for CurrentTaskID. Like the other keys it is const, so its value is compiled into
        /// any code that uses it, and changing it means rebuilding that code.
        /// </summary>
        [DataMember]
        public const string cCurrentTaskID = "CurrentTaskID";
        /// <summary>
        /// 当前待离开活动
        /// </summary>
        [DataMember]
        public const string cCurrentActivity = "CurrentActivity";
        /// <summary>
        /// 流程是否已结束
        /// </summary>
        [DataMember]
        public const string cIsFlowEnded = "IsFlowEnded";
        public DataItemCollection() { }
        /// <summary>
        /// The indexer hides the base one rather than overriding it: code holding this object as a
        /// Dictionary&lt;string, object&gt; gets the base indexer, which throws
        /// KeyNotFoundException for a missing key. The setter adds the key or replaces its value.
        /// </summary>
        public new Object this[string keyName] { get { if (ContainsKey(keyName)) return base[keyName]; else return null; } set { base[keyName] = value; } }
        /// <summary>
        /// 获取流程跟踪对象
        /// </summary>
        [DataMember]
        public Object FlowTrack
        {
            get
            {
                if (ContainsKey(cFlowTrack))
                {
                    return this[cFlowTrack];
                }
                return null;
            }
            set
            {
                // Setting null stores the key with a null value, so ContainsKey stays true while
                // the getter returns null; the same holds for every typed property here.
                this[cFlowTrack] = value;
            }
        }
        /// <summary>
        /// 获取流程实例
        /// </summary>
        [DataMember]
        public Object FlowInstance
        {
            get
            {
                if (ContainsKey(cFlowInstance))
                {
                    return this[cFlowInstance];
                }
                return null;
            }
            set
            {
                this[cFlowInstance] = value;
            }
        }
        /// <summary>
        /// 获取用户选择对象
        /// </summary>
        [DataMember]
        public Object UserChoice
        {
            get
            {
                if (ContainsKey(cUserChoice))
                {
                    return this[cUserChoice];
                }
                return null;
            }
            set
            {
                this[cUserChoice] = value;
            }
        }
        /// <summary>
        /// 获取当前流程实例状态
        /// </summary>
        [DataMember]
        public Object CurrentStatus
        {
            get
            {
                if (ContainsKey(cCurrentStatus))
                {
                    return this[cCurrentStatus];
                }
                return null;
            }
            set
            {
                this[cCurrentStatus] = value;
            }
        }
        /// <summary>
        /// 获取应用程序数据
        /// </summary>
        [DataMember]
        public Object ApplicationData
        {
            get
            {
                if (ContainsKey(cApplicationData))
                {
                    return this[cApplicationData];
                }
                return null;
            }
            set
            {
                this[cApplicationData] = value;
            }
        }

        [DataMember]
        public int? CurrentTaskID
        {
            get
            {
                if (ContainsKey(cCurrentTaskID))
                {
                    // A stored null reads back as null; another type than int throws.
                    return (int?)this[cCurrentTaskID];
                }
                return null;
            }
            set
            {
                // A null int? is stored as a null reference, keeping the key present.
                this[cCurrentTaskID] = value;
            }
        }
        /// <summary>
        /// 获取当前待离开的活动
        /// </summary>
        [DataMember]
        public Activity CurrentActivity
        {
            get
            {
                if (ContainsKey(cCurrentActivity))
                {
                    // A stored value that is not an Activity makes this cast throw
                    // InvalidCastException; a stored null returns null.
                    return (Activity)this[cCurrentActivity];
                }
                return null;
            }
            set
            {
                this[cCurrentActivity] = value;
            }
        }
        /// <summary>
        /// 获取流程是否已结束
        /// </summary>
        [DataMember]
        public bool? IsFlowEnded
        {
            get
            {
                if (ContainsKey(cIsFlowEnded))
                {
                    // Same unboxing rule: a stored null reads back as null, a non-bool throws.
                    return (bool?)this[cIsFlowEnded];
                }
                return null;
            }
            set
            {
                this[cIsFlowEnded] = value;
            }
        }
    }
}
