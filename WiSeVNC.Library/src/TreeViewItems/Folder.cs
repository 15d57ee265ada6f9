/*
 * Folder node for the tree view; Clone copies only its name and expanded state into a new Folder.
 */
using System;

namespace WiSeVNC.Library.TreeViewItems
{
    [Serializable]
    public class Folder : Root
    {
        public Folder(string name, bool expanded) :
            base(name, expanded)
        {
        }

        public override Root Clone()
        {
            return new Folder(Name, Expanded);
        }
    }
}
