using System;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// Joins each transition taken in to its builder; adds no checks for duplicate or null
    /// transitions.
    /// </summary>
    [Serializable]
	public class TransitionCollection : Collection<Transition>
	{
        /// <summary>
        /// The builder reference is excluded from XML and JSON output and is null after the
        /// parameterless constructor.
        /// </summary>
        [XmlIgnore,JsonIgnore]
        protected ProcessflowBuilder owner;
        public TransitionCollection() { }

        public TransitionCollection(ProcessflowBuilder owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Transition item)
        {
            joinOwner(item);
            base.InsertItem(index, item);
        }
        protected override void SetItem(int index, Transition item)
        {
            joinOwner(item);
            base.SetItem(index, item);
        }

        /// <summary>
        /// Joins a transition taken in to the owning builder and to the activities its Source and
        /// Sink name, the root standing for the flow's own name; a name not found leaves that end
        /// null. A collection without a builder leaves the transition as is.
        /// </summary>
        private void joinOwner(Transition item)
        {
            if (owner != null)
            {
                item.Owner = owner;
                item.Builder = owner;
                item.InitActivity(findActivity(item.Source), findActivity(item.Sink));
            }
        }

        private Activity findActivity(string name)
        {
            return owner.Activities[name] ?? (owner.Root.Name == name ? owner.Root : null);
        }
    }
}
