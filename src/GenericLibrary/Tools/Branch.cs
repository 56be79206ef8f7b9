using System;
using System.Collections.Generic;

namespace com.Lorvabex.GenericLibrary.Tools
{
	/// <summary>
	/// A tree node is either a leaf built around one Fruit, or a set of child branches with unique
	/// names. m_default is the default choice and m_selected the current one. Each may be a Fruit
	/// or a child Branch.
	/// </summary>
	public class Branch<Fruit> : IEnumerable<Branch<Fruit>>
	{
        private String m_name = String.Empty;
		private Dictionary<string,Branch<Fruit>> m_children = new Dictionary<string,Branch<Fruit>>();
		
		#region Constructors
		/// <summary>
		/// The given branch becomes a child and is both the default and the selected choice.
		/// Stability is taken from it.
		/// </summary>
		public Branch(Branch<Fruit> defaultItems, bool matureWood)
		{
			m_matureWood = matureWood;
			m_default = defaultItems;
			m_selected = defaultItems;
			
			Graft(defaultItems);
			m_stable = defaultItems.Stable;
		}
		
		public Branch(Fruit fruit, bool stable)
		{
			m_default = fruit;
			m_selected = fruit;
			m_stable = stable;
		}
		public Branch() { }
		#endregion
		
		#region Public
		public int Count
		{
			get { return m_children.Count; }
		}
		
        public Branch<Fruit> this[String name]
        {
            get {
                if (m_children.ContainsKey(name))
                    return m_children[name];

                return null;
            }
        }
		
        public String Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
		
		/// <summary>
		/// The root adds no segment. For example, root, then "Temp", then "Celsius" gives
		/// "Temp.Celsius".
		/// </summary>
		public String Path
		{
			get {
				if (m_parent == null)
					return string.Empty;
				
				String parentPath = m_parent.Path;
				
				if (parentPath == string.Empty)
					return m_name;
				
				return string.Format("{0}.{1}", parentPath, m_name);
			}
		}
		
		public Branch<Fruit> Parent
		{
			get { return m_parent; }
		}
		
		/// <summary>
		/// The path is dot-separated and relative to this branch. Any missing segment gives null,
		/// so names must not contain dots.
		/// </summary>
		public Branch<Fruit> GetGrowth(String path)
		{
			String[] pathNodes = path.Split(".".ToCharArray());
			int i = 0;
			
			Branch<Fruit> growth = this[pathNodes[i++]];
			while (growth != null && i < pathNodes.Length)
				growth = growth[pathNodes[i++]];
			
			return growth;
		}
		
		public Object ChoiceGrowth
		{
			get { return m_default; }
		}
		
		/// <summary>
		/// Follows default choices downward until a Fruit is found. It returns default(Fruit) if
		/// the chain ends first.
		/// </summary>
		public Fruit GetChoiceFruit()
		{
			if (m_default is Fruit)
				return (Fruit)m_default;
			
			Branch<Fruit> guide = m_default as Branch<Fruit>;
			if (guide == null)
				return default (Fruit);
			
			while (true)
			{
				if (guide.ChoiceGrowth is Fruit)
					return (Fruit)guide.ChoiceGrowth;
				
				guide = guide.ChoiceGrowth as Branch<Fruit>;
				
				if (guide == null)
					break;
				
				if (guide.ChoiceGrowth is Fruit)
					return (Fruit)guide.ChoiceGrowth;
			}
			
			return default (Fruit);
		}
		
		public Object RipenedGrowth
		{
			get { return m_selected; }
			set { m_selected = value; }
		}
		
		public Fruit GetRipenedFruit()
		{
			if (m_selected is Fruit)
				return (Fruit)m_selected;
			
			Branch<Fruit> guide = m_selected as Branch<Fruit>;
			if (guide == null)
				return default (Fruit);
			
			while (true)
			{
				if (guide.RipenedGrowth is Fruit)
					return (Fruit)guide.RipenedGrowth;
				
				guide = guide.RipenedGrowth as Branch<Fruit>;
				
				if (guide == null)
					break;
				
				if (guide.RipenedGrowth is Fruit)
					return (Fruit)guide.RipenedGrowth;
			}
			
			return default (Fruit);
		}
		
		/// <summary>
		/// Picking from the tree. This will effectively select me.
		/// In addition, it will also pick all items higher up the tree.
		/// </summary>
		public void Pick()
		{
			if (m_matureWood)
				return;
			
			//Pick my parent
			if (m_parent != null)
			{
				m_parent.RipenedGrowth = this;
				m_parent.Pick();
			}
			//Then pick myself.
			OnPicked(EventArgs.Empty);
		}
		
		/// <summary>
		/// Ripening fruit. This will only pick if I have already been picked.
		/// </summary>
		public void Ripen()
		{
			if (m_parent != null)
				m_parent.RipenedGrowth = this;
			
			//If I had been picked, then this Ripening will effectively cause
			//a complete pick.
			if (IsPicked)
			{
				Pick();
				return;
			}
				
			OnRipened(EventArgs.Empty);
		}
		
		/// <summary>
		/// Determined if this item has been picked before. 
		/// 
		/// eg: If we select an item different to any of its parents, then we consider 
		///     this item "not picked". Otherwise I'm picked.
		///     
		/// Branches are considered picked if their parent is picked.
		/// </summary>
		public bool IsPicked
		{
			// The root and mature wood count as picked, so the check stops there.
			get {
				if (m_parent == null || m_matureWood)
					return true;
				else
					return m_parent.RipenedGrowth == this && m_parent.IsPicked;
			}
		}
		
		/// <summary>
		/// Grafts a branch to the growing tree.
		/// </summary>
		/// <param name="item">The branch to graft.</param>
		public virtual void Graft(Branch<Fruit> item)
		{
			// Only fruit leaves refuse children. A duplicate Name throws from Dictionary.Add
			// before the parent is set.
			if (m_default is Fruit)
				throw new Exception("Cannot add children to this item. It was not constructed as a collection.");
			
			m_children.Add(item.Name, item);
			item.SetParent(this);
		}
		#endregion
		
		#region IEnumerable<Branch[Fruit]>
		public IEnumerator<Branch<Fruit>> GetEnumerator()
		{			
			return m_children.Values.GetEnumerator();
		}
		
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ( (System.Collections.IEnumerable)m_children.Values).GetEnumerator();
		}
		#endregion
		
		public bool Stable
		{
			get { return m_stable; }
		}
		
		/// <summary>
		/// Shake all node specified as Stable.
		/// 
		/// Default values are always considered "stable". If one of the
		/// selected fruits of this Node is not "stable" then we have shaken a fruit 
		/// by default and we mark it as ripened.
		/// </summary>
		public void Shake()
		{
			// Children are shaken before this node. An unstable selected child sends the selection
			// back to the default child by ripening it.
			if (IsFruit)
				return;
			
			foreach (Branch<Fruit> child in m_children.Values)
			{
				child.Shake();
			}
			
			if (m_selected != null && m_default != null && !(m_selected as Branch<Fruit>).Stable)
			{
				(m_default as Branch<Fruit>).Ripen();
			}
		}
		
		public bool IsFruit
		{
			get { return m_default is Fruit; }
		}
		
		protected virtual void OnPicked(EventArgs args)
		{
			if (Picked != null)
				Picked(this, args);
		}
		
		public event EventHandler Picked;
		
		protected virtual void OnRipened(EventArgs args)
		{
			if (Ripened != null)
				Ripened(this, args);
		}
		
		public event EventHandler Ripened;
		
        private void SetParent(Branch<Fruit> parent)
        {
            m_parent = parent;
        }

        private bool m_stable;
        private Branch<Fruit> m_parent;		
		private Object m_default;
		private Object m_selected;
		private bool m_matureWood;
	}
}
