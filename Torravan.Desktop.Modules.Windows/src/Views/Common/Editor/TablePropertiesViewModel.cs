/*
 * Drives a dialog that edits the width of a flow-document table and of a selected range of its
 * columns. A caller sets the table, the column count and the selected column range through the
 * write-only properties, then calls UpdateModel, which derives the current table and column widths
 * for binding and raises PropertyChanged. The OK command reads the dialog's controls, validates
 * them, and computes one width per column into NewTableColumns. It then copies those widths into
 * the WIDTH entries kept in each cell's Tag string. Validation failures publish a warning through
 * the event aggregator and leave the dialog open on the offending tab.
 */
namespace Torravan.Desktop.Modules.Windows.Views.Common.Editor
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Globalization;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Documents;
	using Torravan.Desktop.Infrastructure;
	using Torravan.Desktop.Infrastructure.DependencyInjection;
	using Torravan.Desktop.Infrastructure.Events;
	using Torravan.Desktop.Modules.Windows.Views.Error.Last;
	using Torravan.Platform.Commons.Logging;
	using Microsoft.Practices.Composite.Events;
	using Microsoft.Practices.Composite.Wpf.Commands;
	using Microsoft.Practices.Unity;

	using Tomers.WPF.Localization;

	internal class TablePropertiesViewModel : ITablePropertiesViewModel, INotifyPropertyChanged
	{
		private readonly IUnityContainer container;
		private Table documentTable = null;

		private int columnsCount = 0;
		/// <summary>
		/// -1 means no column range is selected; UpdateModel then leaves the column width at 0 and
		/// adds no index suffix to the title.
		/// </summary>
		private int startColumnIndex = -1;
		private int endColumnIndex = -1;

		private bool isTableFixedWidth = false;
		private double tableWidth = 0;

		/// <summary>
		/// Nullable so that null can stand for a selected range whose columns have unequal widths.
		/// </summary>
		private bool? isColumnFixedWidth = false;
		private Visibility checkBoxColumnFixedWidthVisibility = Visibility.Hidden;
		private Visibility labelColumnWidthVisibility = Visibility.Visible;
		private double columnWidth = 0;
		private string columnTitle = "";

		/// <summary>
		/// Stays null until the OK command runs, and is empty afterwards when nothing changed or
		/// validation failed.
		/// </summary>
		List<TableColumn> newTableColumns = null;

		private ILastAlertErrorViewModel lastAlertErrorViewModel;

		private DelegateCommand<object> okCommand;
		private DelegateCommand<object> cancelCommand;

		public TablePropertiesViewModel(IUnityContainer container)
		{
			this.container = container;

			this.okCommand = new DelegateCommand<object>(this.OkCommandHandler);
			this.cancelCommand = new DelegateCommand<object>(this.CancelCommandHandler);
		}

		#region ITablePropertiesViewModel Members

		/// <summary>
		/// The setters in this region must all be called before UpdateModel, which reads their
		/// fields but never resets them.
		/// </summary>
		public Table DocumentTable
		{
			set { this.documentTable = value; }
		}

		public int ColumnsCount
		{
			set { this.columnsCount = value; }
		}

		public int StartColumnIndex
		{
			set { this.startColumnIndex = value; }
		}

		public int EndColumnIndex
		{
			set { this.endColumnIndex = value; }
		}

		public bool IsTableFixedWidth
		{
			get { return this.isTableFixedWidth; }
		}

		public double TableWidth
		{
			get { return this.tableWidth; }
		}

		public bool? IsColumnFixedWidth
		{
			get { return this.isColumnFixedWidth; }
		}

		public Visibility CheckBoxColumnFixedWidthVisibility
		{
			get { return this.checkBoxColumnFixedWidthVisibility; }
		}

		public Visibility LabelColumnWidthVisibility
		{
			get { return this.labelColumnWidthVisibility; }
		}

		public double ColumnWidth
		{
			get { return this.columnWidth; }
		}

		public string ColumnTitle
		{
			get { return this.columnTitle; }
		}

		public List<TableColumn> NewTableColumns
		{
			get { return this.newTableColumns; }
		}

		public ILastAlertErrorViewModel LastAlertErrorViewModel
		{
			get { return this.lastAlertErrorViewModel; }
			set { this.lastAlertErrorViewModel = value; }
		}

		/// <summary>
		/// Resets every bound value and then derives it from the table, so it must run again
		/// whenever the table or the selection changes. It raises change notifications only at the
		/// end, after all values are set.
		/// </summary>
		public void UpdateModel()
		{
			this.isTableFixedWidth = false;
			this.tableWidth = 0;
			this.isColumnFixedWidth = false;
			this.checkBoxColumnFixedWidthVisibility = Visibility.Hidden;
			this.labelColumnWidthVisibility = Visibility.Visible;
			this.columnWidth = 0;
			this.columnTitle = LanguageDictionary.Current.Translate("Editor.Table.ColumnTitle", "Header", "Column", typeof(string)) as string;

			if (this.documentTable != null)
			{
				// The table counts as fixed width only if every one of the first columnsCount
				// columns has an absolute width. Their sum is the table width, so 100, 200 and 300
				// give 600.
				if (this.documentTable.Columns.Count >= this.columnsCount)
				{
					for (int i = 0; i < this.columnsCount; i++)
					{
						if (this.documentTable.Columns[i].Width.IsAbsolute)
						{
							this.tableWidth += this.documentTable.Columns[i].Width.Value;
						}
						else
						{
							// A single auto or star column makes the whole table variable width,
							// so the partial sum is discarded.
							this.tableWidth = 0;
							break;
						}
					}

					if (this.tableWidth != 0)
					{
						this.isTableFixedWidth = true;
					}
				}

				if (this.startColumnIndex >= 0 && this.endColumnIndex >= 0)
				{
					// With a range, the column width is fixed only if every column matches the
					// first. Widths 150, 150, 120 give null, which shows the three-state check box
					// in place of the width label.
					if (this.endColumnIndex > this.startColumnIndex)
					{
						if (this.isTableFixedWidth)
						{
							this.columnWidth = this.documentTable.Columns[this.startColumnIndex].Width.Value;
							this.isColumnFixedWidth = true;
							for (int i = this.startColumnIndex + 1; i <= this.endColumnIndex; i++)
							{
								if (this.columnWidth != this.documentTable.Columns[i].Width.Value)
								{
									this.isColumnFixedWidth = null;
									this.checkBoxColumnFixedWidthVisibility = Visibility.Visible;
									this.labelColumnWidthVisibility = Visibility.Hidden;
									break;
								}
							}
						}

						// Indexes are shown 1-based, so a range from 1 to 2 appends " 2-3:" to the
						// translated title.
						this.columnTitle += String.Format(" {0}-{1}:", this.startColumnIndex + 1 , this.endColumnIndex + 1);
					}
					else
					{
						if (this.isTableFixedWidth)
						{
							this.columnWidth = this.documentTable.Columns[this.startColumnIndex].Width.Value;
							this.isColumnFixedWidth = true;
						}

						this.columnTitle += String.Format(" {0}:", this.startColumnIndex + 1);
					}
				}
			}

			if (!this.isTableFixedWidth)
			{
				// A variable-width table is offered a width of 600 as a starting value in the
				// dialog.
				this.tableWidth = 600;
			}

			this.OnPropertyChanged("IsTableFixedWidth");
			this.OnPropertyChanged("TableWidth");
			this.OnPropertyChanged("IsColumnFixedWidth");
			this.OnPropertyChanged("CheckBoxColumnFixedWidthVisibility");
			this.OnPropertyChanged("LabelColumnWidthVisibility");
			this.OnPropertyChanged("ColumnWidth");
			this.OnPropertyChanged("ColumnTitle");
		}

		public DelegateCommand<object> CancelCommand
		{
			get { return this.cancelCommand; }
		}

		public DelegateCommand<object> OkCommand
		{
			get { return this.okCommand; }
		}

		#endregion

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		/// <summary>
		/// Builds NewTableColumns in up to two passes. The first applies a changed table width and
		/// the second applies a changed column width, reading the first pass's result if there is
		/// one. The dialog is closed only after validation passes.
		/// </summary>
		private void OkCommandHandler(object parameter)
		{
			this.newTableColumns = new List<TableColumn>();

			TablePropertiesView dialog = parameter as TablePropertiesView;
			if (dialog != null)
			{
				if (this.documentTable != null)
				{
					string warningMessageId;
					string headerTitle, columnTitle;

					// When the table is set to variable width, no widths are computed. Only the
					// WIDTH entries are cleared from the cell tags further down.
					if (dialog.radioButtonTableFixedWidth.IsChecked.Value)
					{
						warningMessageId = "Editor.Table.ValidationNumberWarning";
						headerTitle = LanguageDictionary.Current.Translate("Editor.Table.TableTitle", "Header", "Table", typeof(string)) as string;
						columnTitle = LanguageDictionary.Current.Translate("Editor.Table.ColumnTitle", "Header", "Column", typeof(string)) as string;

						double tableWidth;
						if (!Double.TryParse(dialog.textBoxTableWidth.Text, out tableWidth) || tableWidth < 0)
						{
							this.ShowMessage(warningMessageId, null);
							dialog.tabItem.IsSelected = true;
							return;
						}

						double columnWidth;
						// The column width box is read when the check box is ticked, or when it is
						// hidden because all selected columns share one width. In the mixed case
						// the previously derived width is kept.
						if ((dialog.checkBoxColumnFixedWidth.IsChecked.HasValue && dialog.checkBoxColumnFixedWidth.IsChecked.Value) ||
							this.checkBoxColumnFixedWidthVisibility == Visibility.Hidden)
						{
							if (!Double.TryParse(dialog.textBoxColumnWidth.Text, out columnWidth) || columnWidth < 0)
							{
								this.ShowMessage(warningMessageId, null);
								dialog.columnItem.IsSelected = true;
								return;
							}
						}
						else
						{
							columnWidth = this.columnWidth;
						}

						// Every computed column must be at least 10 wide, or the user gets the
						// too-small warning.
						decimal minColumnWidth = 10;
						List<double> columns = new List<double>();

						warningMessageId = "Editor.Table.TooSmallValueWarning";
						if (this.isTableFixedWidth != dialog.radioButtonTableFixedWidth.IsChecked ||
							this.tableWidth != tableWidth)
						{
							// Switching from variable to fixed width splits the new width evenly,
							// and the last column absorbs the rounding remainder. For 600 over 7
							// columns, 85.71 rounds to 86, the remainder is 600 - 602 = -2, and
							// the columns become six of 86 and one of 84.
							if (!this.isTableFixedWidth)
							{
								decimal value = (decimal)tableWidth / this.columnsCount;
								// Math.Round on a decimal rounds halves to even, so 82.5 becomes
								// 82.
								value = Math.Round(value, 0);
								decimal delta = (decimal)tableWidth - (value * columnsCount);

								for (int j = 0; j < this.columnsCount; j++)
								{
									if (j + 1 == columnsCount)
									{
										value += delta;
									}

									if (value < minColumnWidth)
									{
										this.ShowMessage(warningMessageId, headerTitle);
										dialog.tabItem.IsSelected = true;
										return;
									}

									columns.Add((double)value);
								}

								foreach (double column in columns)
								{
									TableColumn newColumn = new TableColumn();
									GridLength tableColumnWidth = new GridLength(column);
									newColumn.Width = tableColumnWidth;
									this.newTableColumns.Add(newColumn);
								}
							}
							else
							{
								// A table that was already fixed is rescaled in proportion to each
								// column's old share. Old widths 100, 200 and 300 scaled to 500
								// give 83, 167 and 250.
								decimal summaryValue = 0;
								for (int j = 0; j < this.columnsCount; j++)
								{
									decimal value = (decimal)this.documentTable.Columns[j].Width.Value / (decimal)this.tableWidth * (decimal)tableWidth;
									value = Math.Round(value, 0);
									summaryValue += value;

									if (value < minColumnWidth)
									{
										this.ShowMessage(warningMessageId, headerTitle);
										dialog.tabItem.IsSelected = true;
										return;
									}

									columns.Add((double)value);
								}

								// The last column is reset to the new width minus the sum of the
								// others, so rounding never changes the total.
								decimal delta = (decimal)tableWidth - summaryValue;
								delta += (decimal)columns[this.columnsCount - 1];
								if (delta < minColumnWidth)
								{
									this.ShowMessage(warningMessageId, headerTitle);
									dialog.tabItem.IsSelected = true;
									return;
								}

								columns[this.columnsCount - 1] = (double)delta;

								for (int j = 0; j < this.columnsCount; j++)
								{
									TableColumn newColumn = new TableColumn();
									GridLength tableColumnWidth = new GridLength(columns[j]);
									newColumn.Width = tableColumnWidth;
									this.newTableColumns.Add(newColumn);
								}
							}
						}

						// The null state of isColumnFixedWidth compared with the check box's
						// IsChecked also counts as a change.
						if (this.isColumnFixedWidth != dialog.checkBoxColumnFixedWidth.IsChecked ||
							this.columnWidth != columnWidth)
						{
							if (dialog.checkBoxColumnFixedWidth.IsChecked.Value || this.checkBoxColumnFixedWidthVisibility == Visibility.Hidden)
							{
								if ((decimal)columnWidth < minColumnWidth)
								{
									this.ShowMessage(warningMessageId, columnTitle);
									dialog.columnItem.IsSelected = true;
									return;
								}

								// Keeping the table width fixed means the columns outside the
								// range are scaled to fill the space the range leaves. This cannot
								// work when the range covers every column, so that case only
								// warns.
								if (dialog.checkBoxKeepFixedWidth.IsChecked.Value)
								{
									decimal delta = 0;
									decimal maxForSliceQ = (decimal)tableWidth;
									decimal maxForSliceP = (decimal)tableWidth;
									warningMessageId = "Editor.Table.TooBigValueWarning";

									columns.Clear();

									if (this.startColumnIndex == 0 && this.endColumnIndex == this.columnsCount - 1)
									{
										if (columnWidth * this.columnsCount > tableWidth)
										{
											this.ShowMessage(warningMessageId, columnTitle);
										}
										else
										{
											this.ShowMessage("Editor.Table.TooSmallValueWarning", columnTitle);
										}

										dialog.columnItem.IsSelected = true;
										return;
									}
									else
									{
										// Q is the width the unselected columns hold now and P is
										// the width left to them after the range takes its new
										// width. For a 600 table with columns 200, 200 and 200 and
										// column 0 set to 300, Q is 400 and P is 300.
										for (int j = this.startColumnIndex; j <= this.endColumnIndex; j++)
										{
											maxForSliceQ -= this.newTableColumns.Count > 0 ? (decimal)this.newTableColumns[j].Width.Value : (decimal)this.documentTable.Columns[j].Width.Value;
											maxForSliceP -= (decimal)columnWidth;
										}

										for (int j = 0; j < this.columnsCount; j++)
										{
											if (j < this.startColumnIndex || j > this.endColumnIndex)
											{
												decimal value = (this.newTableColumns.Count <= 0 ? (decimal)this.documentTable.Columns[j].Width.Value : (decimal)this.newTableColumns[j].Width.Value);
												decimal q = (decimal)value;
												// Each unselected column keeps its share of Q within
												// P, so 200 / 400 * 300 gives 150.
												decimal p = q / maxForSliceQ * maxForSliceP;
												p = Math.Round(p, 0);
												delta += p;

												if (p < minColumnWidth)
												{
													this.ShowMessage(warningMessageId, columnTitle);
													dialog.columnItem.IsSelected = true;
													return;
												}

												columns.Add((double)p);
											}
											else
											{
												columns.Add(columnWidth);
											}
										}

										// The rounding remainder goes to the last column, or to
										// the column just before the range when the range ends at
										// the last column. In the example the last column becomes
										// 300 - 300 + 150 = 150, giving 300, 150 and 150.
										int index = -1;
										if (this.endColumnIndex < this.columnsCount - 1)
										{
											index = this.columnsCount - 1;
										}
										else
										{
											index = this.startColumnIndex - 1;
										}

										if (index >= 0)
										{
											delta = maxForSliceP - delta;
											delta += (decimal)columns[index];
											if (delta < minColumnWidth)
											{
												this.ShowMessage(warningMessageId, columnTitle);
												dialog.columnItem.IsSelected = true;
												return;
											}

											columns[index] = (double)delta;
										}

										this.SetTableColumns(columns);
									}
								}
								else
								{
									// The unselected columns keep their current widths, so the
									// table width changes by the difference.
									columns.Clear();
									for (int j = 0; j < this.columnsCount; j++)
									{
										if (j < this.startColumnIndex || j > this.endColumnIndex)
										{
											// The first pass's widths are used when that pass ran,
											// so both changes apply together.
											columns.Add(this.newTableColumns.Count > 0 ? this.newTableColumns[j].Width.Value : this.documentTable.Columns[j].Width.Value);
										}
										else
										{
											columns.Add(columnWidth);
										}
									}

									this.SetTableColumns(columns);
								}
							}
						}

						// An empty list means neither width changed, which reports a false dialog
						// result.
						if (this.newTableColumns.Count > 0)
						{
							dialog.DialogResult = true;
							this.UpdateColumnWidths();
						}
						else
						{
							dialog.DialogResult = false;
						}
					}
					else
					{
						// An empty NewTableColumns here makes UpdateColumnWidths strip WIDTH from
						// every cell.
						if (this.documentTable.Columns.Count > 0)
						{
							dialog.DialogResult = true;
							this.UpdateColumnWidths();
						}
						else
						{
							dialog.DialogResult = false;
						}
					}

					dialog.Close();
				}
			}
		}

		/// <summary>
		/// Creates the columns when the list is empty. Otherwise it overwrites the widths in place
		/// by index, so the list must already hold at least columns.Count entries.
		/// </summary>
		private void SetTableColumns(List<double> columns)
		{
			bool isNewTableColumns = this.newTableColumns.Count > 0 ? false : true;

			for (int i = 0; i < columns.Count; i++)
			{
				if (isNewTableColumns)
				{
					TableColumn newColumn = new TableColumn();
					GridLength tableColumnWidth = new GridLength(columns[i]);
					newColumn.Width = tableColumnWidth;
					this.newTableColumns.Add(newColumn);
				}
				else
				{
					GridLength tableColumnWidth = new GridLength(columns[i]);
					this.newTableColumns[i].Width = tableColumnWidth;
				}
			}
		}

		/// <summary>
		/// Publishes nothing when no alert section is attached. The calling handler still returns
		/// early, so the dialog then stays open with no message.
		/// </summary>
		private void ShowMessage(string messageId, string parameter)
		{
			if (this.LastAlertErrorViewModel != null && this.LastAlertErrorViewModel.AlertSection != null)
			{
				IEventAggregator aggregator = this.container.Resolve<IEventAggregator>();
				aggregator.GetEvent<AlertEvent>().Publish(new AlertWarning(this.LastAlertErrorViewModel.AlertSection)
				{
					Id = messageId,
					Target = "Text",
					Parameters = parameter != null ? new object[] { parameter } : null
				});
			}
		}

		/// <summary>
		/// Walks each row's cells while tracking the grid column each cell starts at. A cell that
		/// spans several columns gets the sum of their new widths. Errors are logged and never
		/// reach the command handler.
		/// </summary>
		private void UpdateColumnWidths()
		{
			try
			{
				if (this.newTableColumns.Count > 0)
				{
					foreach (TableRowGroup trg in this.documentTable.RowGroups)
					{
						foreach (TableRow tr in trg.Rows)
						{
							int columnsSpanSummary = 0;
							for (int j = 0; j < tr.Cells.Count; j++)
							{
								TableCell tc = tr.Cells[j];
								// Stops the row at the first cell whose span would reach past the
								// known columns.
								if ((columnsSpanSummary + tc.ColumnSpan - 1) < this.newTableColumns.Count)
								{
									if (tc.ColumnSpan > 1)
									{
										decimal tagAttributeValue = this.GetWidthFromTagAttribute(tc);
										decimal newWidth = 0;
										for (int l = 0; l < tc.ColumnSpan; l++)
										{
											newWidth += (decimal)this.newTableColumns[columnsSpanSummary + l].Width.Value;
										}

										// Only cells that already carry a positive WIDTH are
										// rewritten, and only when the value differs.
										if (tagAttributeValue > 0 && tagAttributeValue != newWidth)
										{
											this.SetWidthToTagAttribute(tc, newWidth);
										}

										columnsSpanSummary += tc.ColumnSpan;
									}
									else
									{
										decimal tagAttributeValue = this.GetWidthFromTagAttribute(tc);
										decimal newWidth = (decimal)this.newTableColumns[columnsSpanSummary].Width.Value;
										if (tagAttributeValue > 0 && tagAttributeValue != newWidth)
										{
											this.SetWidthToTagAttribute(tc, newWidth);
										}

										columnsSpanSummary++;
									}
								}
								else
								{
									break;
								}
							}
						}
					}
				}
				else
				{
					foreach (TableRowGroup trg in this.documentTable.RowGroups)
					{
						foreach (TableRow tr in trg.Rows)
						{
							foreach (TableCell tc in tr.Cells)
							{
								this.RemoveWidthFromTagAttribute(tc);
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				ContainerAccessPoint.Container.Resolve<ILogger>().Error("UpdateColumnWidths, Exception: ", exc);
			}
		}

		/// <summary>
		/// Gets the WIDTH attribute of the table cell from the Tag atribute
		/// </summary>
		/// <param name="tableCell">The source table cell</param>
		/// <returns>The value of the WIDTH attribute of the source table cell if any, otherwise 0</returns>
		private decimal GetWidthFromTagAttribute(TableCell tableCell)
		{
			decimal result = 0;

			// The tag holds KEY=VALUE entries separated by '|'. For "ALIGN=left|WIDTH=120" the
			// result is 120, and the first WIDTH entry that parses wins.
			string tagAttributes = tableCell.Tag as string;
			if (!String.IsNullOrEmpty(tagAttributes))
			{
				string[] arrayOfAttributes = tagAttributes.Split(new char[]{ '|' });
				foreach (string attribute in arrayOfAttributes)
				{
					if (!String.IsNullOrEmpty(attribute))
					{
						int delimiterIndex = attribute.IndexOf('=');
						if (delimiterIndex > 0 && delimiterIndex + 1 < attribute.Length)
						{
							string key = attribute.Substring(0, delimiterIndex);
							string val = attribute.Substring(delimiterIndex + 1);
							if (!String.IsNullOrEmpty(key) && !String.IsNullOrEmpty(val))
							{
								if (key == "WIDTH")
								{
									decimal convertedValue;
									if (decimal.TryParse(val,
										System.Globalization.NumberStyles.AllowLeadingWhite |
										System.Globalization.NumberStyles.AllowTrailingWhite |
										System.Globalization.NumberStyles.AllowLeadingSign |
										System.Globalization.NumberStyles.AllowDecimalPoint |
										System.Globalization.NumberStyles.AllowThousands |
										System.Globalization.NumberStyles.AllowExponent,
										CultureInfo.InvariantCulture, out convertedValue))
									{
										result = convertedValue;
										break;
									}
								}
							}
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Sets the new WIDTH attribute value to the Tag attribute of the table cell 
		/// </summary>
		/// <param name="tableCell">The source table cell</param>
		/// <param name="width">The new WIDTH attribute value</param>
		private void SetWidthToTagAttribute(TableCell tableCell, decimal width)
		{
			// Removing first keeps a single WIDTH entry. "ALIGN=left|WIDTH=120" set to 150 becomes
			// "ALIGN=left|WIDTH=150".
			this.RemoveWidthFromTagAttribute(tableCell);

			string tagAttributes = tableCell.Tag as string;
			if (!String.IsNullOrEmpty(tagAttributes))
			{
				tagAttributes = string.Format("{0}{2}WIDTH={1}", tagAttributes, width.ToString(CultureInfo.InvariantCulture), '|');
			}
			else
			{
				tagAttributes = string.Format("WIDTH={0}", width.ToString(CultureInfo.InvariantCulture));
			}

			tableCell.Tag = tagAttributes;
		}

		/// <summary>
		/// Removes the WIDTH attribute from the Tag attribute of the table cell
		/// </summary>
		/// <param name="tableCell">The source table cell</param>
		private void RemoveWidthFromTagAttribute(TableCell tableCell)
		{
			string newTagAttributes = string.Empty;
			string tagAttributes = tableCell.Tag as string;

			if (!String.IsNullOrEmpty(tagAttributes))
			{
				string[] arrayOfAttributes = tagAttributes.Split(new char[]{ '|' });
				foreach (string attribute in arrayOfAttributes)
				{
					if (!String.IsNullOrEmpty(attribute))
					{
						int delimiterIndex = attribute.IndexOf('=');
						// Entries with no key or no '=' are dropped along with WIDTH when the tag
						// is rebuilt.
						if (delimiterIndex > 0)
						{
							string key = attribute.Substring(0, delimiterIndex);
							if (!String.IsNullOrEmpty(key) && key != "WIDTH")
							{
								if (String.IsNullOrEmpty(newTagAttributes))
								{
									newTagAttributes = attribute;
								}
								else
								{
									newTagAttributes += '|' + attribute;
								}
							}
						}
					}
				}

				// The Tag is rewritten only when it was a non-empty string, and any other Tag
				// value is left untouched.
				tableCell.Tag = newTagAttributes;
			}
		}

		/// <summary>
		/// Handles Cancel command
		/// </summary>
		private void CancelCommandHandler(object parameter)
		{
			TablePropertiesView dialog = parameter as TablePropertiesView;
			if (dialog != null)
			{
				// Setting DialogResult to false tells the caller that nothing should be applied.
				dialog.DialogResult = false;
				dialog.Close();
			}
		}
	}
}
