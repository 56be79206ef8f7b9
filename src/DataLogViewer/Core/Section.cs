/*
 * Models a time range holding an ordered list of child ranges, each of which can be collapsed so
 * that its span is cut out of a shortened time axis. Add clamps a requested range to the parent's
 * bounds, merges it with children it overlaps or touches, and installs a new child list sorted by
 * start. Every kept child's SectionsChanged is wired to this section's own event, so an edit or
 * collapse below bubbles up the chain of parents. GetModifiedTime and GetOriginalTime convert
 * between the original and the shortened axis, and GetModifiedTags lists child starts on the
 * shortened axis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace com.Lorvabex.DataLogViewer.Core
{
    /// <summary>
    /// Orders by Start only; equal starts compare as 0, and List.Sort is not stable, so their order
    /// is not fixed.
    /// </summary>
    public class ISectionComparer : IComparer<Section>
    {
        public int Compare(Section x, Section y)
        {
            if (x.Start - y.Start < 0)
                return -1;
            else if (x.Start - y.Start > 0)
                return 1;
            return 0;
        }
    }

    public class Section : IEnumerable<Section>
    {
        public event EventHandler SectionsChanged;

        public event SectionAddEventHandler BeforeSectionAdded;

        /// <summary>
        /// These defaults cover the whole double range and are overwritten by every constructor.
        /// </summary>
        private double m_start = double.MinValue;
        private double m_end = double.MaxValue;
        private bool m_colapsed;
        private List<Section> m_list = new List<Section>();
        private Section m_parent;

        private Color m_color = Color.Red;
        private string m_note = string.Empty;


        /// <summary>
        /// colapseChangedHandle is created here, and the copy constructor chains to this one, so
        /// the handler exists before any Add call.
        /// </summary>
        public Section(double minBound, double maxBound)
        {
            colapseChangedHandle = new EventHandler(section_SectionsChanged);
            m_start = minBound;
            m_end = maxBound;
        }

        /// <summary>
        /// Copies only the direct children, shifted by the same amount and keeping their collapsed
        /// flags; grandchildren are not copied, and color and note take their defaults. Going
        /// through Add means the copies are clamped and merged again.
        /// </summary>
        public Section(Section sections, double shift)
            : this(sections.Start + shift, sections.End + shift)
        {
            foreach (Section section in sections)
            {
                Add(section.Start + shift, section.End + shift, section.Colapsed);
            }
        }

        public Section this[int index]
        {
            get { return m_list[index]; }
        }
        public bool Colapsed
        {
            get
            {
                return m_colapsed;
            }
            set
            {
                if (m_colapsed != value)
                {
                    m_colapsed = value;
                    OnSectionChanged();
                }
            }
        }
        public int Count
        {
            get { return m_list.Count; }
        }
        public double Start
        {
            get { return m_start; }
        }

        public double End
        {
            get { return m_end; }
        }

        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        public string Note
        {
            get{return m_note;}
            set{m_note = value;}
        }

        public Section Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// Subscribers to BeforeSectionAdded may change the args' Start, End and Colapsed before
        /// they are used.
        /// </summary>
        public void Add(double start, double end, bool colapsed)
        {
            SectionAddEventArgs args = new SectionAddEventArgs(start, end, colapsed);
            if (BeforeSectionAdded != null)
                BeforeSectionAdded(this, args);

            start = args.Start;
            end = args.End;
            colapsed = args.Colapsed;

            // Clamps both ends into this section's range; for example, with bounds 0 to 100, a
            // request for -5 to 120 becomes 0 to 100.
            start = Math.Min(Math.Max(start, m_start), m_end);
            end = Math.Min(Math.Max(end, m_start), m_end);
            bool contains = false;
            List<Section> subSections = new List<Section>();
            foreach (Section section in m_list)
            {
                // Every child is unsubscribed first and resubscribed only when kept, so no child
                // ends up with the handler attached twice.
                section.SectionsChanged -= colapseChangedHandle;
                // The request starts before this child and ends inside it or up to one unit before
                // its start, so the child is replaced by one beginning at the new start; for
                // example, child 10 to 20 and request 5 to 9 give 5 to 20. If the previous kept
                // range reaches the new start it is merged in too. The replacement is a new
                // Section, so it starts expanded and without children.
                if (start < section.Start && end >= section.Start - 1 && end <= section.End)
                {
                    double secStart = start;
                    Section last = subSections.Count > 0 ? subSections[subSections.Count - 1] : null;
                    if (last != null && last.End >= start)
                    {
                        last.SectionsChanged -= colapseChangedHandle;
                        subSections.Remove(last);
                        secStart = Math.Min(start, last.Start);
                    }
                    Section sec = new Section(secStart, section.End);
                    sec.SectionsChanged += colapseChangedHandle;
                    sec.SetParent(this);
                    subSections.Add(sec);
                    contains = true;
                }
                else if (start <= section.End + 1 && start >= section.Start - 1 && end > section.End)
                {
                    Section sec = new Section(section.Start, end);
                    sec.SectionsChanged += colapseChangedHandle;
                    sec.SetParent(this);
                    subSections.Add(sec);
                    contains = true;
                }
                else if (start >= section.Start && end <= section.End)
                {
                    section.SectionsChanged += colapseChangedHandle;
                    subSections.Add(section);
                    contains = true;
                    //we already have the proper subsections
                }
                else if (section.End < start || section.Start > end)
                {
                    section.SectionsChanged += colapseChangedHandle;
                    subSections.Add(section);
                    //we already have these subsections
                }
            }
            // Only a request that touched no existing child becomes a new child, and only then is
            // the requested collapsed flag used. The flag is set before the handler is attached,
            // so it raises no event of its own.
            if (!contains)
            {
                Section sec = new Section(start, end);
                sec.SetParent(this);
                sec.Colapsed = colapsed;
                sec.SectionsChanged += colapseChangedHandle;
                subSections.Add(sec);
                //Must add new subsection
            }
            subSections.Sort(new ISectionComparer());
            // The list is replaced whole, then one SectionsChanged is raised for the entire edit.
            m_list = subSections;
            OnSectionChanged();
        }

        public void Remove(Section section)
        {
            m_list.Remove(section);
            OnSectionChanged();
        }

        /// <summary>
        /// Walks the children in order, adding each collapsed child's span to shift so later starts
        /// move left by all collapsed time before them; expanded children contribute their own tags
        /// shifted the same way. For example, 10 to 20 collapsed followed by 30 to 40 expanded
        /// gives 10 and 20.
        /// </summary>
        public IList<double> GetModifiedTags()
        {
            List<double> vals = new List<double>();
            double shift = 0;
            foreach (Section section in m_list)
            {
                vals.Add(section.Start - shift);
                if (section.Colapsed)
                {
                    shift += (section.End - section.Start);
                }
                else
                {
                    foreach (double tag in section.GetModifiedTags())
                    {
                        vals.Add(tag - shift);
                    }
                }
            }
            return vals;
        }

        /// <summary>
        /// Adds the span of each collapsed child that starts at or before the running value, and
        /// stops at the first child starting after it. Only direct children are used. For example,
        /// with 10 to 20 collapsed, 15 maps to 25.
        /// </summary>
        public double GetOriginalTime(double modifiedTime)
        {
            double val = modifiedTime;
            foreach (Section section in m_list)
            {
                if (section.Colapsed)
                {
                    if (section.Start <= val)
                    {
                        double shift = section.End - section.Start;
                        val += shift;
                    }
                }
                if (section.Start > val)
                    break;
            }
            
            return val;
        }

        /// <summary>
        /// Subtracts the span of each collapsed direct child starting at or before the original
        /// time; with 10 to 20 collapsed, 25 maps to 15.
        /// </summary>
        public double GetModifiedTime(double originalTime)
        {
            double val = originalTime;
            foreach (Section section in m_list)
            {
                if (section.Colapsed)
                {
                    if (section.Start <= originalTime)
                    {
                        double shift = section.End - section.Start;
                        val -= shift;
                    }
                }
                if (section.Start > originalTime)
                    break;
            }
            return val;
        }

        public IEnumerator<Section> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_list.GetEnumerator();
        }
        private void OnSectionChanged()
        {
            if (SectionsChanged != null)
                SectionsChanged(this, EventArgs.Empty);
        }

        private EventHandler colapseChangedHandle;

        /// <summary>
        /// Re-raises any child's change as a change of this section, which is how changes deep in
        /// the tree reach the top.
        /// </summary>
        private void section_SectionsChanged(object sender, EventArgs e)
        {
            OnSectionChanged();
        }

        internal void SetParent(Section parent)
        {
            m_parent = parent;
        }
    }
}
