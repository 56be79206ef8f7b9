/*
 * A serializable point on a unit conversion curve. It pairs a base value x with a display value y
 * and a unit. Equals compares all three fields by value.
 */
using System;

namespace com.Lorvabex.ECUManager.Core.UnitConversion
{
  public class Node
  {
    [System.Xml.Serialization.XmlElement("x")]
    public int x;
    [System.Xml.Serialization.XmlElement("y")]
    public float y;
    [System.Xml.Serialization.XmlElement("unit")]
    public string unit;

    #region overrides

    public override bool Equals(object obj)
    {
      Node setObj = obj as Node;
      if (setObj == null)
        return false;

      bool isEqual = true;
      isEqual &= (setObj.x == x);
      // Exact float comparison, so 1.0f and 1.0000001f count as different nodes.
      isEqual &= (setObj.y == y);
      isEqual &= string.Equals(setObj.unit, unit);

      return isEqual;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    #endregion
  }
}
