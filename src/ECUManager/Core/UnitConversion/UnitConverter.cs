using System;
using System.Collections.Generic;

namespace com.Lorvabex.ECUManager.Core.UnitConversion
{
  /// <summary>
  /// Maps integer base values to display values by straight lines between neighbouring nodes. The
  /// lookups assume nodes ascend in both x and y. Any conversion needs at least two nodes.
  /// </summary>
  public class UnitConverter : com.Lorvabex.GenericLibrary.Tools.IUnitConverter
  {
    private String
      m_name,
      m_formatString = "#0";

    private int
      m_channelType,
      m_decimalPlaces;

    //Increments
    private int
      m_smallIncrement = 1,
      m_normalIncrement = 10,
      m_largeIncrement = 100;

    private List<Node> m_nodes;

    #region Constructors

    internal UnitConverter(string name)
    {
      m_nodes = new List<Node>();
      m_name = name;      
    }

    /// <summary>
    /// The name is not copied. Nodes are re-added as new Node objects, so later edits to the
    /// source's nodes do not reach this converter.
    /// </summary>
    protected void CloneFrom(UnitConverter converter)
    {
      ChannelType = converter.ChannelType;
      DecimalPlaces = converter.DecimalPlaces;

      SmallIncrement = converter.SmallIncrement;
      NormalIncrement = converter.NormalIncrement;
      LargeIncrement = converter.LargeIncrement;
      m_nodes.Clear();

      foreach (Node n in converter.Nodes)
      {
        AddNode(n.x, n.y, n.unit);
      }
    }

    #endregion

    #region Public

    /// <summary>
    /// Name of the unit converted
    /// </summary>
    public String Name
    {
      get { return m_name; }
    }

    public string GetDescription(int dOrder)
    {
      string units = string.Empty;
      if (IsMultiUnit())
      {
        // Each unit that differs from the first overwrites the text, so only the last one is
        // shown. For example, GalUS then GalUK gives "GalUK / GalUS".
        foreach (Node n in Nodes)
          if (Nodes[0].unit != n.unit)
            units = string.Format("{1} / {0}", Nodes[0].unit, n.unit);

        if (units == string.Empty)
          units = Nodes[0].unit;
      }
      else
        units = Nodes[0].unit;

      return DString(units, dOrder);
    }

    /// <summary>
    /// Channel type this conversion belongs too.
    /// </summary>
    public int ChannelType
    {
      get { return m_channelType; }
      set { m_channelType = value; }
    }
    /// <summary>
    /// How many decimal places to use when converting to the display value.
    /// </summary>
    public int DecimalPlaces
    {
      get { return m_decimalPlaces; }
      set
      {
        m_decimalPlaces = value;
        if (value <= 0)
          m_formatString = "#0";
        else
        {
          // For example, 3 decimal places gives "#0.000", while zero or a negative value gives
          // "#0".
          m_formatString = "#0.0";
          for (int i = 1; i < value; i++)
            m_formatString += '0';
        }
      }
    }
    /// <summary>
    /// Small Spin Increment.
    /// </summary>
    public int SmallIncrement
    {
      get { return m_smallIncrement; }
      set { m_smallIncrement = value; }
    }
    /// <summary>
    /// Normal Spin Increment.
    /// </summary>
    public int NormalIncrement
    {
      get { return m_normalIncrement; }
      set { m_normalIncrement = value; }
    }
    /// <summary>
    /// Large Spin Increment.
    /// </summary>
    public int LargeIncrement
    {
      get { return m_largeIncrement; }
      set { m_largeIncrement = value; }
    }
    /// <summary>
    /// Are there multiple units? Eg: GalUS / GalUK
    /// </summary>
    /// <returns></returns>
    public bool IsMultiUnit()
    {
      // Checking neighbours is enough, because any unit change shows up between some adjacent
      // pair. With fewer than two nodes this is false.
      for (int i = 1; i < Nodes.Count; i++)
      {
        if (Nodes[i].unit != Nodes[i - 1].unit)
          return true;
      }
      return false;
    }
    /// <summary>
    /// Parameter "zero" value. 
    /// </summary>
    public int RawZero
    {
      get
      {
        // This is the base value whose display value is 0, found by the reverse conversion.
        return ConvertToBase(0);
      }
    }
    /// <summary>
    /// Handles type coversion between the display and the base unit.
    /// </summary>
    public IList<Node> Nodes
    {
      get { return m_nodes; }
    }

    /// <summary>
    /// Adds a node to the conversion nodes list.
    /// </summary>
    /// <param name="x">Value x.</param>
    /// <param name="y">Value y.</param>
    public void AddNode(int x, float y, String suffix)
    {
      Node n = new Node();
      n.x = x;
      n.y = y;
      n.unit = suffix;
      m_nodes.Add(n);
    }
    /// <summary>
    /// Converts base unit to other packaged as a string.
    /// </summary>
    /// <param name="value">Base value to convert.</param>
    public void Convert(Single value, int dOrder, out String converted, out String UnitConverterSuffix)
    {
      // Uses the segment ending at the first node whose x exceeds value, so values below the first
      // node extrapolate along the first segment. The suffix comes from that upper node. For
      // example, nodes (0,0) and (100,10) turn 50 into 5.0.
      Node node = null;
      for (int i = 1; i < m_nodes.Count; ++i)
      {
        node = m_nodes[i];
        if (node.x > value)
        {
          Single dispValue = toDisplayValue(value, node, m_nodes[i - 1]);
          converted = dispValue.ToString(m_formatString);
          UnitConverterSuffix = DString(node.unit, dOrder);          
          return;
        }
      }
      //If we can't figure it out, then just use the second last element.
      node = m_nodes[m_nodes.Count - 2];
      Single dispValue2 = toDisplayValue(value, node, m_nodes[m_nodes.Count - 1]);
      converted = dispValue2.ToString(m_formatString);
      UnitConverterSuffix = DString(node.unit, dOrder);
    }

    /// <summary>
    /// Converts a base value to display value.
    /// </summary>
    /// <param name="value">Base value to convert.</param>    
    public void Convert(int value, int dOrder, out Single converted, out String UnitConverteruffix)
    {
      // This is the same segment lookup as the string overload and must stay in step with it.
      Node node = null;
      for (int i = 1; i < m_nodes.Count; ++i)
      {
        node = m_nodes[i];
        if (node.x > value)
        {
          converted = toDisplayValue(value, node, m_nodes[i - 1]);
          UnitConverteruffix = DString(node.unit, dOrder);
          return;
        }
      }
      //If we can't figure it out, then just use the second last element.
      node = m_nodes[m_nodes.Count - 2];
      converted = toDisplayValue(value, node, m_nodes[m_nodes.Count - 1]);
      UnitConverteruffix = DString(node.unit, dOrder);
    }

    /// <summary>
    /// A negative order gives a per-second suffix and a positive order a times-seconds suffix, with
    /// the exponent left out for 1. For example, ("km", -2) gives "km/sec2" and ("km", 1) gives "km
    /// sec".
    /// </summary>
    private string DString(string units, int dOrder)
    {
      if (dOrder < 0)
        return string.Format("{0}/sec{1}",
                            units, dOrder == -1 ? string.Empty : (-dOrder).ToString());
      else if (dOrder > 0)
        return string.Format("{0} sec{1}", units, dOrder == 1 ? string.Empty : dOrder.ToString());

      return units;
    }

    public void Convert(int value, out Single converted)
    {
      string suffix;

      Convert(value, 0, out converted, out suffix);
    }

    public void Convert(int value, out String converted)
    {
      string suffix;

      // Goes through the string overload so the result is formatted with DecimalPlaces.
      Convert(value, 0, out converted, out suffix);
    }

    /// <summary>
    /// Converts a base value to its display value.
    /// </summary>
    /// <param name="value"></param>
    /// <returns></returns>
    public float Convert(int value)
    {
      Single d;
      Convert(value, out d);
      return d;
    }

    /// <summary>
    /// Converts a value from display to its base type.
    /// </summary>
    /// <param name="value">Display unit to convert.</param>
    /// <returns>Base value.</returns>
    public int ConvertToBase(Single value)
    {
      // A value within 0.0001 of a node's y returns that node's x exactly, so float error cannot
      // shift a node point by one. For example, nodes (0,0) and (100,10) turn 2.5 into 25.
      Node node1, node2;
      GetNearestNodes(value, out node1, out node2);

      if (value < node1.y + 0.0001f && value > node1.y - 0.0001f)
        return node1.x;
      else if (value < node2.y + 0.0001f && value > node2.y - 0.0001f)
        return node2.x;

      return toBaseValue(value, node1, node2);
    }

    /// <summary>
    /// Outside the y range the two end nodes are used, so the result extrapolates. Inside it, node1
    /// is the first node with y &gt;= displayValue and node2 the node before it.
    /// </summary>
    private void GetNearestNodes(float displayValue, out Node node1, out Node node2)
    {
      node1 = node2 = null;

      if (displayValue <= Nodes[0].y)
      {
        node1 = Nodes[0];
        node2 = Nodes[1];
        return;
      }
      else if (displayValue >= Nodes[Nodes.Count - 1].y)
      {
        node1 = Nodes[Nodes.Count - 1];
        node2 = Nodes[Nodes.Count - 2];
        return;
      }

      Node prev = null;

      foreach (Node node in Nodes)
      {
        if (node.y >= displayValue)
        {
          node1 = node;
          node2 = prev;
          break;
        }
        prev = node;
      }
    }

    #endregion

    #region Conversions

    private int toBaseValue(float y, Node node1, Node node2)
    {
      float m = (node2.x - node1.x) / (node2.y - node1.y);
      float c = node1.x - m * node1.y;

      // The float widens to double and Math.Round rounds half to even, so 2.5 gives 2 and 3.5
      // gives 4.
      return (int)System.Math.Round(m * y + c);
    }

    private float toDisplayValue(float x, Node node1, Node node2)
    {
      //y = mx + c
      float m = (node2.y - node1.y) / (node2.x - node1.x);
      float c = node1.y - m * node1.x;

      float y = m * x + c;

      return y;
    }



    public enum Rounding
    {
      RoundNearest,
      RoundUp,
      RoundDown,
    }

    #endregion
  }
}
