/*
 * Event data carrying a single UnitConverter. The property returns exactly the instance passed to
 * the constructor.
 */
using System;

namespace com.Lorvabex.ECUManager.Core.UnitConversion
{
  public class UnitConverterEventArgs : EventArgs
  {
    #region Private Members

    private UnitConverter m_unitConverter;

    #endregion

    #region Constructors

    public UnitConverterEventArgs(UnitConverter unitConverter)
    {
      m_unitConverter = unitConverter;
    }

    #endregion

    #region Public Methods

    public UnitConverter UnitConverter
    {
      get { return m_unitConverter; }
    }

    #endregion
  }
}
