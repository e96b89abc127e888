using System;
using System.Collections;
using System.Windows.Forms;

public class ColumnSorter : IComparer
{
	// Ascending when CurrentColumn > 0, descending otherwise.
	public int CurrentColumn = 1;

	public virtual int Compare(object x, object y)
	{
		// Columns are one-based so the sign can carry direction. For example, -3 compares
		// SubItems[2] in reverse order.
		int Column = Math.Abs(CurrentColumn) - 1;

		int Multiply = CurrentColumn <= 0 ? -1 : 1;
		// Do we need inverted order?

		return String.Compare(((ListViewItem)x).SubItems[Column].Text, ((ListViewItem)y).SubItems[Column].Text) * Multiply;
	}

	public ColumnSorter(int InitColumn)
	{
		// Set the column to sort by default
		CurrentColumn = InitColumn;
	}

	public ColumnSorter()
	{
	}
}
