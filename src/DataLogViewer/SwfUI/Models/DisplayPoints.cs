/*
 * Pairs an array of points with the pen settings used to draw it: colour, dash style and line cap.
 * DisplayPointsCollection wraps a List of these, adds read-only index access, and forwards every
 * ICollection member to that list. It therefore keeps insertion order and accepts duplicates and
 * nulls just as List does.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace com.Lorvabex.DataLogViewer.SwfUI.Models
{
    class DisplayPoints
    {
        /// <summary>
        /// Keeps the caller's array reference rather than a copy, so later changes to that array
        /// show through Points.
        /// </summary>
        public DisplayPoints(PointF[] points)
        {
            m_points = points;
        }

        private PointF[] m_points;
        public PointF[] Points
        {
            get { return m_points; }
        }

        /// <summary>
        /// Defaults to white; DashStyle and LineCap default to their zero enum values, Solid and
        /// Flat.
        /// </summary>
        private Color m_color = Color.White;
        public Color Color
        {
            get { return m_color; }
            set { m_color = value; }
        }

        private DashStyle m_dashStyle;
        public DashStyle DashStyle
        {
            get { return m_dashStyle; }
            set { m_dashStyle = value; }
        }

        private LineCap m_lineCap;
        public LineCap LineCap
        {
            get { return m_lineCap; }
            set { m_lineCap = value; }
        }
    }

    class DisplayPointsCollection : ICollection<DisplayPoints>
    {
        List<DisplayPoints> m_list = new List<DisplayPoints>();
        /// <summary>
        /// Read-only indexer; an out-of-range index throws as List does.
        /// </summary>
        public DisplayPoints this[int index]
        {
            get { return m_list[index]; }
        }

        #region ICollection Members

        public void Add(DisplayPoints item)
        {
            m_list.Add(item);
        }

        public void Clear()
        {
            m_list.Clear();
        }

        public bool Contains(DisplayPoints item)
        {
            return m_list.Contains(item);
        }

        public void CopyTo(DisplayPoints[] array, int arrayIndex)
        {
            m_list.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return m_list.Count; }
        }

        /// <summary>
        /// Reports the collection as writable, which matches Add, Remove and Clear, all of which
        /// modify the list.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(DisplayPoints item)
        {
            return m_list.Remove(item);
        }
        #endregion

        #region IEnumerable<DisplayPoints> Members

        public IEnumerator<DisplayPoints> GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_list.GetEnumerator();
        }

        #endregion
    }
}
