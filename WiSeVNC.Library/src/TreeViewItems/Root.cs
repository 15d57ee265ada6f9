/*
 * Serializable tree node with a name, an expansion flag and a list of child nodes.
 */
namespace WiSeVNC.Library.TreeViewItems {
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class Root {
        public List<Root> Children = new List<Root>();

        public Root(string name, bool expanded) {
            Name = name;
            Expanded = expanded;
        }

        /// <summary>
        /// Copies only Name and Expanded; the clone gets its own empty Children list.
        /// </summary>
        public virtual Root Clone() {
            return new Root(Name, Expanded);
        }

        public string Name {
            get;
            set;
        }

        public bool Expanded {
            get;
            set;
        }
    }
}
