/*
 * Holds a flow's activities and keeps them consistent with their builder. Each insert or replace
 * rejects a duplicate name and, when the collection has an owner, points the activity's Owner and
 * Builder at it. Removing an activity also deletes each of the owner's transitions whose Source or
 * Sink names it. Lookups by name are linear and return the first match or null.
 */
using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace WELDEREX.Flow.Kernel
{
    [Serializable]
    public class ActivityCollection : System.Collections.ObjectModel.Collection<Activity>
    {

        /// <summary>
        /// The builder that taken-in activities are joined to and whose Transitions are pruned on
        /// removal; it is null after the parameterless constructor.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        protected ProcessflowBuilder owner;

        public ActivityCollection() { }
        public ActivityCollection(ProcessflowBuilder owner)
        {
            this.owner = owner;
        }


        /// <summary>
        /// Compares names with ==, which is ordinal and case-sensitive; returns null when nothing
        /// matches.
        /// </summary>
        public Activity this[string name]
        {
            get
            {
                foreach (Activity item in Items)
                    if (item.Name == name)
                        return item;
                return null;
            }
        }

        protected override void InsertItem(int index, Activity item)
        {
            // The checks run before base.InsertItem, so a refused activity is neither added nor
            // re-owned.
            checkDuplicate(item);
            joinOwner(item);
            base.InsertItem(index, item);
        }
        protected override void SetItem(int index, Activity item)
        {
            // The duplicate check also sees the item being replaced, so replacing an activity with
            // one of the same name throws.
            checkDuplicate(item);
            joinOwner(item);
            base.SetItem(index, item);
        }

        /// <summary>
        /// Refuses an activity whose Name another activity here already has; unnamed activities
        /// are left to Validate.
        /// </summary>
        private void checkDuplicate(Activity item)
        {
            if (!string.IsNullOrEmpty(item.Name) && this[item.Name] != null)
            {
                throw new ArgumentException(string.Format(Properties.Resources.ActivityCollection_DuplicateName, item.Name));
            }
        }

        /// <summary>
        /// Joins an activity taken in to the owning builder; a collection without one leaves it as is.
        /// </summary>
        private void joinOwner(Activity item)
        {
            if (owner != null)
            {
                item.Owner = owner;
                item.Builder = owner;
            }
        }

        protected override void RemoveItem(int index)
        {
            // The name is read before the item leaves the list, since transitions refer to
            // activities by name in Source and Sink.
            string activityName = Items[index].Name;

            // Matches are gathered first and removed afterwards, so owner.Transitions is not
            // changed while it is being enumerated.
            ArrayList removedItems = new ArrayList();
            //删除它的每个关联对象
            foreach (Transition tran in owner.Transitions)
            {
                if (tran.Source == activityName || tran.Sink == activityName)
                    removedItems.Add(tran);
            }

            foreach (Transition tran in removedItems)
            {
                owner.Transitions.Remove(tran);
            }
            removedItems.Clear();

            base.RemoveItem(index);
        }

        public void Remove(string name)
        {
            // An unknown name gives null, which Collection.Remove does not find, so nothing
            // changes. A found activity goes through RemoveItem, so its transitions are deleted
            // too.
            Activity item = this[name];
            base.Remove(item);
        }
    }
}
