using System;
using System.Collections.ObjectModel;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace WELDEREX.Flow.Kernel
{
    /// <summary>
    /// Holds only the builder reference; adds no checks for duplicate or null transitions.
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
    }
}
