/*
 * Builds a named tree of unit converters under top-level groups, where a dotted item path becomes
 * nested branches, and turns branch picks into a converter-selected event. Add is the only
 * builder: it wraps the converter in a leaf branch, records that leaf in a flat list used by the
 * lookup methods, and then either grafts a new chain of path branches or walks the existing ones.
 * One shared handler is subscribed to one node per added converter, so picking that node raises
 * UnitConverterSelected.
 */
using System;
using System.Collections.Generic;
using com.Lorvabex.GenericLibrary.Tools;

namespace com.Lorvabex.ECUManager.Core.UnitConversion
{
    internal class UnitConverterCollection : Branch<UnitConverter>
    {
        /// <summary>
        /// Backing delegate for UnitConverterSelected; the accessors are Synchronized instance
        /// methods, so they lock on this collection.
        /// </summary>
        private UnitConverterEventHandler cb;

        public event UnitConverterEventHandler UnitConverterSelected
        {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                cb += value;
            }
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                cb -= value;
            }
        }

        /// <summary>
        /// Every leaf branch built by Add, in call order; GetConverter(int) indexes by that order.
        /// </summary>
        private List<Branch<UnitConverter>> m_converters = new List<Branch<UnitConverter>>();
        private EventHandler m_branchSelected;

        public UnitConverterCollection()
        {
            // Created once so that every node subscribes the same delegate instance.
            m_branchSelected = new EventHandler(convItem_BranchSelected);
        }

        public void Add(string groupName, string itemName, UnitConverter unitConverter, bool conditional)
        {
            Branch<UnitConverter> grp = GetGroup(groupName);
            Branch<UnitConverter> conv = new Branch<UnitConverter>(unitConverter, conditional);
            conv.Name = unitConverter.Name;
            m_converters.Add(conv);

            // For example, "Metric.kmh" splits to ["Metric","kmh"]; an empty itemName gives one
            // empty segment.
            string[] items = itemName.Split(".".ToCharArray());

            Branch<UnitConverter> template;
            // New group: the chain is built bottom-up. For "Metric.kmh", a "kmh" branch wraps
            // conv, "Metric" wraps that, and the group wraps "Metric". The handler goes on the
            // "kmh" branch, or on conv when the path has only one segment.
            if (grp == null)
            {
                    template = new Branch<UnitConverter>(conv, false);
                    template.Name = items[items.Length - 1];
                    if (items.Length > 1)
                    {
                        template.Picked += m_branchSelected;
                        for (int i = items.Length - 2; i >= 0; i--)
                        {
                            template = new Branch<UnitConverter>(template, false);
                            template.Name = items[i];
                        }
                    }
                    else
                    {
                        conv.Picked += m_branchSelected;
                    }
                grp = new Branch<UnitConverter>(template, true);
                grp.Name = groupName;
                Graft(grp);
            }
            else
            {
                Branch<UnitConverter> parent = grp;
                // Existing group: descend one segment at a time; at the first missing segment, the
                // remaining segments become a new chain grafted onto the last node found, and the
                // method returns.
                for (int i = 0; i < items.Length; i++)
                {
                    grp = GetItem(grp, items[i]);
                    if (grp == null)
                    {
                        template = new Branch<UnitConverter>(conv, false);

                        template.Name = items[items.Length - 1];
                        // Example: with Temp/Celsius already present, adding "Celsius.Alt" misses
                        // "Alt" at i=1; one segment remains, so conv itself gets the handler.
                        if (items.Length - i > 1)
                        {
                            template.Picked += m_branchSelected;
                            for (int k = items.Length - 2; k >= i; k--)
                            {
                                template = new Branch<UnitConverter>(template, false);
                                template.Name = items[k];
                            }
                        }
                        else
                        {
                            conv.Picked += m_branchSelected;
                        }
                        parent.Graft(template);
                        return;
                    }
                    else
                    {
                        // When the whole path already exists, conv is grafted straight under the
                        // final node with no named wrapper.
                        if (i == items.Length - 1)
                        {
                            conv.Picked += m_branchSelected;
                            grp.Graft(conv);
                        }
                    }
                    parent = grp;
                }
            }
        }
        public Branch<UnitConverter> GetGroup(string groupName)
        {
            return this[groupName];
        }

        /// <summary>
        /// Returns the group branch itself when any of its direct children has that name; returns
        /// null when the group or the name is absent.
        /// </summary>
        public Branch<UnitConverter> GetItem(string groupName, string name)
        {
            Branch<UnitConverter> grp = GetGroup(groupName);
            if (grp == null)
                return null;
            foreach (Branch<UnitConverter> i in grp)
            {
                if (i.Name == name)
                    return grp;
            }
            return null;
        }

        public Branch<UnitConverter> GetItem(Branch<UnitConverter> group, string name)
        {
            foreach (Branch<UnitConverter> i in group)
            {
                if (i.Name == name)
                    return i;
            }
            return null;
        }

        public Branch<UnitConverter>[] GetOwners(UnitConverter item)
        {
            List<Branch<UnitConverter>> list = new List<Branch<UnitConverter>>();
            foreach (Branch<UnitConverter> conv in m_converters)
            {
                // Matches each recorded leaf by reference, so a converter added under several
                // paths yields several owners.
                if (conv.IsFruit)
                    if (conv.GetChoiceFruit() == item)
                        list.Add(conv);
            }
            return list.ToArray();
        }

        public Branch<UnitConverter>[] GetSelectedItems()
        {
            List<Branch<UnitConverter>> list = new List<Branch<UnitConverter>>();
            foreach (Branch<UnitConverter> grp in this)
            {
                // Only top-level groups are checked; a RipenedGrowth that is null or not a Branch
                // is skipped.
                Branch<UnitConverter> item = grp.RipenedGrowth as Branch<UnitConverter>;
                if (item != null)
                    list.Add(item);
            }
            return list.ToArray();
        }

        public UnitConverter GetConverter(string name)
        {
            UnitConverter conv;
            // The first match in Add order wins; returns null when no name matches.
            foreach (Branch<UnitConverter> i in m_converters)
            {
                conv = i.GetChoiceFruit();
                if (conv.Name == name)
                    return conv;
            }
            return null;
        }

        public UnitConverter GetConverter(int index)
        {
            // Throws ArgumentOutOfRangeException for an index outside 0..Count-1.
            return m_converters[index].GetChoiceFruit();
        }

        protected virtual void OnUnitConverterSelected(UnitConverterEventArgs args)
        {
            if (cb != null)
                cb(this, args);
        }

        private void convItem_BranchSelected(object sender, EventArgs e)
        {
            // The sender is the node the shared handler was attached to in Add.
            Branch<UnitConverter> b = sender as Branch<UnitConverter>;
            OnUnitConverterSelected(new UnitConverterEventArgs(b.GetRipenedFruit()));
        }
    }
}
