/*
 * Shows one row for each unit group that offers a choice, with a read-only group name and a
 * combobox of unit names. Showing the panel rebuilds the rows from the current selections. Apply
 * writes the chosen names back and saves. UnitConverters must be set before the panel becomes
 * visible, or no rows appear.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using com.Lorvabex.DataLogViewer;
using com.Lorvabex.ECUManager.Core.UnitConversion;
using com.Lorvabex.ECUManager.Util;
using com.Lorvabex.GenericLibrary.Tools;

namespace com.Lorvabex.ECUManager.SwfUI.Controls
{
  public partial class UnitsSetupPanel : UserControl
  {
    private UnitManager m_unitConverters;


    public UnitsSetupPanel()
    {
      InitializeComponent();
    }

    public UnitManager UnitConverters
    {
      set { m_unitConverters = value; }
    }

    protected override void OnVisibleChanged(System.EventArgs e)
    {
      if (Visible && m_unitConverters != null)
      {
        // Clearing first keeps rows from doubling each time the panel is shown again.
        dataGridView.Rows.Clear();

        //Add the types of convertors
        var branches = m_unitConverters.GroupEnumerator();
        foreach (var group in branches)
        {
          // A group with fewer than two units has nothing to choose between, so it gets no row.
          if (group.Count >= 2)
          {
            DataGridViewRow row = new DataGridViewRow();
            //Fixed text of row name
            DataGridViewTextBoxCell stockCell = new DataGridViewTextBoxCell();
            stockCell.Value = group.Name;

            //Editable combobox of selected value
            ClickEditComboBoxCell comboBoxCell = new ClickEditComboBoxCell();
            foreach (var unit in group)
              comboBoxCell.Items.Add(unit.Name);

            // The combobox starts on the group's currently selected item.
            var selectedUnit = group.RipenedGrowth as Branch<UnitConverter>;
            comboBoxCell.Value = selectedUnit.Name;

            //Add cells to row.
            row.Cells.AddRange(new DataGridViewCell[] { stockCell, comboBoxCell });
            //Add row to datagridview
            dataGridView.Rows.Add(row);
          }
        }
      }

      base.OnVisibleChanged(e);
    }

    public void Apply()
    {
      //The location of a group is strictly important at any time for saving.
      foreach (DataGridViewRow row in dataGridView.Rows)
      {
        // Cell 1 is the combobox and cell 0 the group name, matching the order used when rows were
        // built.
        string unit = row.Cells[1].Value as String;
        string group = row.Cells[0].Value as String;

        Branch<UnitConverter> converter = m_unitConverters.GetItem(m_unitConverters.GetGroup(group), unit);
        m_unitConverters.SetSelectedGroupItem(converter);
      }
      // Saved once, after every row's selection has been applied.
      m_unitConverters.Save();
    }
  }
}
