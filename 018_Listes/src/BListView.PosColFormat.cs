/*
 * Persists and restores the list's column layout (each column's order, width and image index)
 * through _UserConfort, under keys built once from the host form's type and title, the parent's
 * name and a caller-supplied name, with one main table plus one table and one name per slot of
 * _SauvPosColT. SauvOriginalPosCol records the starting layout that LoadTri and LoadPosCol fall
 * back to and compare column counts against, so it has to run before LoadPosCol. LoadPosCol then
 * feeds a stored table to RestorePosCol, and SauvPosCol writes everything back. A set of static
 * helpers converts boxed numbers, currency, percentages and dates to and from culture-formatted
 * text, and most of them turn zero or an unknown type into an empty string. The rest of the code
 * drives the rows: opening and closing tree levels by the sign of _Niveau, bulk checkbox changes,
 * sorting that keeps the same selected item, entering cell edit mode, scrolling a column into view
 * and selecting every row.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using TemplateObjet;

namespace Listes
{
    public partial class BListView : Control, IUpdateIU
	{
		/// <summary>
		/// Raises CanEditLine with the caller's args so handlers can write their answer into e;
		/// with no subscriber, e is left as it was passed.
		/// </summary>
		public void OnCanEditLine(EventArgsEdit e)
		{
			if (this.CanEditLine != null)
			{
				this.CanEditLine(this, e);
			}
		}

		/// <summary>
		/// Raises EvVisibleColonne and then repaints, so the control redraws even when nothing is
		/// subscribed.
		/// </summary>
		public void OnEvVisibleColonne()
		{
			if (this.EvVisibleColonne != null)
			{
				this.EvVisibleColonne(this, EventArgs.Empty);
			}
			this.Invalidate();
		}

		/// <summary>
		/// Hook run at the start of SauvOriginalPosCol, before the starting layout is read, so a
		/// derived class can adjust columns first; it is empty here.
		/// </summary>
		protected virtual void AvantSauvOriginalPosCol()
		{
		}

		protected void SauvOriginalPosCol()
		{
			this.AvantSauvOriginalPosCol();
			// _SauvPosCol is sized to the current column count, and its Length is the count that
			// every loaded table must match before it is applied.
			this._SauvPosCol = new BListView.PosCol[this._Columns.Count];
			for (int i = 0; i < this._SauvPosColT.Length; i++)
			{
				// Each slot gets its own array, so later writes to one slot don't show in another.
				this._SauvPosColT[i] = new BListView.PosCol[this._Columns.Count];
			}
			foreach (BColumnHeader current in this._Columns)
			{
				// Entries are placed by each column's Index rather than by enumeration order, so
				// Index values must be distinct and below Count.
				this._SauvPosCol[current.Index].Order = current.PosIndex;
				this._SauvPosCol[current.Index].Width = current.Width;
				this._SauvPosCol[current.Index].StateImageIndex = current.ImageIndex;
				for (int i = 0; i < this._SauvPosColT.Length; i++)
				{
					this._SauvPosColT[i][current.Index].Order = current.PosIndex;
					this._SauvPosColT[i][current.Index].Width = current.Width;
					// Slot copies start with no image (-1), while the main snapshot keeps the
					// column's current image.
					this._SauvPosColT[i][current.Index].StateImageIndex = -1;
				}
			}
		}

		public void LoadPosCol(string name)
		{
			// Runs only when the list is already placed on a form, since FindForm is needed to
			// build the key, and only outside design mode; otherwise nothing is loaded.
			if (this.FindForm() != null && !Parametre.Params.DesignMode)
			{
				// Layout is suspended on the control, both panels, the scroll bar and every
				// header, so the many width and order changes below cause one layout pass; the
				// finally block resumes them even if parsing throws.
				this.SuspendLayout();
				this.bPanel.SuspendLayout();
				this.tPanel.SuspendLayout();
				this.bvScrollBar.SuspendLayout();
				foreach (BColumnHeader current in this._Columns)
				{
					current.ControlHeader.SuspendLayout();
				}
				try
				{
					// The key is built once and cached, so later calls reuse it whatever name they
					// pass.
					if (this._NomDeSauveGarde.Length == 0)
					{
						this._NomDeSauveGarde = this.FindForm().GetType().ToString() + this.FindForm().Text + this.Parent.Name + name;
					}
					// Slots are loaded first, each keeping its current value or falling back to
					// _SauvPosCol, as LoadTri decides.
					for (int i = 0; i < this._SauvPosColT.Length; i++)
					{
						this._SauvPosColT[i] = this.LoadTri(i);
					}
					// The stored format is "count;order;width;image;...". For example,
					// "2;0;120;-1;1;80;3;" gives column 0 order 0, width 120, image -1 and column
					// 1 order 1, width 80, image 3; the empty entry after the last ';' is never
					// read. A missing key gives "", which splits into one element and skips the
					// restore.
					string[] array = ((string)this._UserConfort.LoadParam(this._NomDeSauveGarde + ".SauvPosCol.Table", "")).Split(new char[]
					{
						';'
					});
					if (array.Length > 1)
					{
						BListView.PosCol[] array2 = new BListView.PosCol[Convert.ToInt32(array[0])];
						for (int i = 0; i < array2.Length; i++)
						{
							// Convert.ToInt32 throws on non-numeric or missing entries, for
							// example when the count is larger than the number of stored triples,
							// and the exception leaves this method after layout is resumed.
							array2[i].Order = Convert.ToInt32(array[i * 3 + 1]);
							array2[i].Width = Convert.ToInt32(array[i * 3 + 2]);
							// Stored image indexes are used only when _SauveIcone is set;
							// otherwise each column gets -1.
							if (this._SauveIcone)
							{
								array2[i].StateImageIndex = Convert.ToInt32(array[i * 3 + 3]);
							}
							else
							{
								array2[i].StateImageIndex = -1;
							}
						}
						// A table saved for a different number of columns is ignored and the
						// current layout is kept.
						if (array2 != null && array2.Length == this._SauvPosCol.Length)
						{
							// Passing Auto as false makes RestorePosCol apply every stored width,
							// zeros included.
							this.RestorePosCol(array2, false);
						}
					}
					// Called whether or not a table was applied.
					this.SauveBrowse();
				}
				finally
				{
					foreach (BColumnHeader current2 in this._Columns)
					{
						current2.ControlHeader.ResumeLayout();
					}
					this.tPanel.ResumeLayout();
					this.bPanel.ResumeLayout();
					this.bvScrollBar.ResumeLayout();
					this.ResumeLayout();
				}
			}
		}

		private BListView.PosCol[] LoadTri(int x)
		{
			// Reads slot x and defaults to OrderDefault[x] when nothing is stored, so that default
			// string must follow the same "count;order;width;image;" format.
			string[] array = ((string)this._UserConfort.LoadParam(this._NomDeSauveGarde + ".SauvPosCol.Table" + x.ToString(), this.OrderDefault[x])).Split(new char[]
			{
				';'
			});
			BListView.PosCol[] array2;
			if (array.Length > 1)
			{
				// The slot name is read only when a table was found, and a null result becomes an
				// empty string so that SauveTri can write it back.
				this._SauvName[x] = (string)this._UserConfort.LoadParam(this._NomDeSauveGarde + ".SauvName.Table" + x.ToString(), "");
				if (this._SauvName[x] == null)
				{
					this._SauvName[x] = "";
				}
				array2 = new BListView.PosCol[Convert.ToInt32(array[0])];
				for (int i = 0; i < array2.Length; i++)
				{
					array2[i].Order = Convert.ToInt32(array[i * 3 + 1]);
					array2[i].Width = Convert.ToInt32(array[i * 3 + 2]);
					array2[i].StateImageIndex = Convert.ToInt32(array[i * 3 + 3]);
				}
				// On a column-count mismatch, the original snapshot is returned, not the slot's
				// previous value.
				if (array2.Length != this._SauvPosCol.Length)
				{
					return this._SauvPosCol;
				}
			}
			else
			{
				// When there is no stored table and the default is empty or has a single part, the
				// slot keeps what it already held, such as the copy made by SauvOriginalPosCol.
				array2 = this._SauvPosColT[x];
			}
			return array2;
		}

		public void SauvPosCol(string name)
		{
			try
			{
				// Skipped entirely in design mode or without _UserConfort; every exception in this
				// method is logged as a warning and swallowed, so a failed save never reaches the
				// caller.
				if (!Parametre.Params.DesignMode && !(this._UserConfort == null))
				{
					BListView.PosCol[] array = new BListView.PosCol[this._Columns.Count];
					foreach (BColumnHeader current in this._Columns)
					{
						// For NonVisible columns, SauvWidth is stored instead of the current
						// Width.
						if (current.NonVisible)
						{
							array[current.Index].Width = current.SauvWidth;
						}
						else
						{
							array[current.Index].Width = current.Width;
						}
						// The image index and PosIndex are always stored whatever _SauveIcone is;
						// the flag only matters when loading.
						array[current.Index].StateImageIndex = current.ImageIndex;
						array[current.Index].Order = current.PosIndex;
					}
					Form form = this.FindForm();
					Control parent = this.Parent;

					// Nothing is written when the control has no form or parent, since the key
					// needs both, or when there are no columns.
					if (form != null && parent != null && array.Length != 0)
					{
						if (this._NomDeSauveGarde.Length == 0)
						{
							this._NomDeSauveGarde = form.GetType().ToString() + form.Text + parent.Name + name;
						}
						// Builds the same "count;order;width;image;" text that LoadPosCol parses.
						string text = array.Length.ToString() + ";";
						for (int i = 0; i < array.Length; i++)
						{
							text = string.Concat(new string[]
							{
								text,
								array[i].Order.ToString(),
								";",
								array[i].Width.ToString(),
								";",
								array[i].StateImageIndex.ToString(),
								";"
							});
						}
						this._UserConfort.SauvParam(this._NomDeSauveGarde + ".SauvPosCol.Table", text);
						// Each slot is written from _SauvPosColT as it stands, together with its
						// name.
						for (int i = 0; i < this._SauvPosColT.Length; i++)
						{
							this.SauveTri(i, this._SauvPosColT[i]);
						}
					}
				}
			}
			catch (Exception ex)
			{
				logger.ULog.AppLog.Warning(ex, "Erreur à la sauvegarde de la position des colonnes de listes", Array.Empty<object>());
			}
		}

		/// <summary>
		/// Serializes one slot under ".SauvPosCol.Table" plus the slot number and stores its name
		/// under ".SauvName.Table" plus the same number; _NomDeSauveGarde must already be built.
		/// </summary>
		private void SauveTri(int x, BListView.PosCol[] TempPosCol)
		{
			string text = TempPosCol.Length.ToString() + ";";
			for (int i = 0; i < TempPosCol.Length; i++)
			{
				text = string.Concat(new string[]
				{
					text,
					TempPosCol[i].Order.ToString(),
					";",
					TempPosCol[i].Width.ToString(),
					";",
					TempPosCol[i].StateImageIndex.ToString(),
					";"
				});
			}
			this._UserConfort.SauvParam(this._NomDeSauveGarde + ".SauvPosCol.Table" + x.ToString(), text);
			this._UserConfort.SauvParam(this._NomDeSauveGarde + ".SauvName.Table" + x.ToString(), this._SauvName[x]);
		}

		protected internal void RestorePosCol(BListView.PosCol[] resPosCol, bool Auto)
		{
			// compmoSauv stays raised for the whole restore and is lowered in finally even when an
			// exception occurs; SauveBrowse runs only after it is lowered.
			this.compmoSauv++;
			try
			{
				this.SuspendLayout();
				this.bPanel.SuspendLayout();
				// Columns are indexed by Index, so resPosCol[i] applies to the column whose Index
				// is i; columns beyond the stored table's length are left untouched.
				BColumnHeader[] array = new BColumnHeader[this._Columns.Count];
				foreach (BColumnHeader current in this._Columns)
				{
					array[current.Index] = current;
				}
				HashSet<int> hashSet = new HashSet<int>();
				for (int i = 0; i < this._Columns.Count; i++)
				{
					if (i < resPosCol.Length)
					{
						// With Auto false, every stored width is applied. With Auto true, only
						// zero widths are applied, plus a stored nonzero width for a column that
						// IsCacher reports but that is not NonVisible; those columns are collected
						// and resized by AjustelentDesColonne once the rest is done.
						if (!Auto || resPosCol[i].Width == 0)
						{
							array[i].Width = resPosCol[i].Width;
						}
						else if (array[i].IsCacher() && resPosCol[i].Width != 0 && !array[i].NonVisible)
						{
							hashSet.Add(array[i].Index);
							array[i].Width = resPosCol[i].Width;
						}
						if (this._SauveIcone)
						{
							// The stored image replaces the current one only when the current
							// index is 1 or lower.
							array[i].ImageIndex = ((array[i].ImageIndex <= 1) ? resPosCol[i].StateImageIndex : array[i].ImageIndex);
						}
						// The order goes into the _PosIndex field directly, not through a
						// property.
						array[i]._PosIndex = resPosCol[i].Order;
						// NonVisible columns get Cacher after the width assignment, whatever width
						// was restored.
						if (array[i].NonVisible)
						{
							array[i].Cacher();
						}
						array[i].OnModificationComportement();
					}
				}
				// Layout is resumed before the page is refreshed and ApresRestaureColonnes is
				// raised, so handlers see the final column state.
				this.bPanel.ResumeLayout();
				this.ResumeLayout();
				this.RefreshPageList(true);
				this.bPanel.Invalidate();
				if (this.ApresRestaureColonnes != null)
				{
					this.ApresRestaureColonnes(this, EventArgs.Empty);
				}
				if (hashSet.Count > 0)
				{
					this.AjustelentDesColonne(hashSet);
				}
			}
			finally
			{
				this.compmoSauv--;
			}
			this.SauveBrowse();
		}

		/// <summary>
		/// Chooses a formatter by runtime type: long and int become whole numbers with grouping,
		/// double goes through _FormatDecimal, TPourcent and TMonnaie use their own ToString, and
		/// strings are returned as they are. Zero numbers, DBNull, null and any other type, decimal
		/// included, give an empty string.
		/// </summary>
		public static string ReturnFormat(object o)
		{
			if (o is long)
			{
				return BListView.ReturnEntier(o);
			}
			if (o is int)
			{
				return BListView.ReturnEntier(o);
			}
			if (o is double)
			{
				return BListView.ReturnDouble(o);
			}
			if (o is TPourcent)
			{
				return ((TPourcent)o).ToString();
			}
			if (o is TMonnaie)
			{
				return ((TMonnaie)o).ToString();
			}
			if (o is string)
			{
				return o.ToString();
			}
			if (o is DBNull)
			{
				return "";
			}
			if (o is DateTime)
			{
				return BListView.ReturnDate(o);
			}
			return "";
		}

		public static double ReturnMonetaire(string sM)
		{
			if (sM == null)
			{
				return 0.0;
			}
			int num = sM.IndexOf(" ");
			if (num >= 0)
			{
				sM = sM.Remove(num, 2);
			}
			if (sM == "")
			{
				return 0.0;
			}
			return Convert.ToDouble(sM, LoadResources.LoadPack.CurrentCulture);
		}

		public static string ReturnMonetaire(object o)
		{
			// Unboxes any of the listed numeric types, and TPourcent or TMonnaie through donnee;
			// other types and DBNull leave 0, which formats as an empty string.
			double d = 0.0;
			if (o is double)
			{
				d = (double)o;
			}
			else if (o is decimal)
			{
				d = Convert.ToDouble((decimal)o);
			}
			else if (o is TPourcent)
			{
				d = ((TPourcent)o).donnee;
			}
			else if (o is TMonnaie)
			{
				d = ((TMonnaie)o).donnee;
			}
			else if (o is long)
			{
				d = Convert.ToDouble((long)o);
			}
			else if (o is int)
			{
				d = Convert.ToDouble((int)o);
			}
			else if (o is short)
			{
				d = Convert.ToDouble((short)o);
			}
			else if (o is byte)
			{
				d = Convert.ToDouble((byte)o);
			}
			else if (o is DBNull)
			{
				d = 0.0;
			}
			// The culture's NumberFormat is cloned so the user's TailleDecimal is set on a private
			// copy rather than on the culture itself; with TailleDecimal 2, 1234.5 formats in the
			// culture's currency pattern with two decimals.
			System.Globalization.NumberFormatInfo numberFormatInfo = (System.Globalization.NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
			numberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
			if (d != 0.0)
			{
				return string.Format(numberFormatInfo, "{0:C}", d).Trim();
			}
			return "";
		}

		/// <summary>
		/// Same formatting as the object overload, except that zero is formatted too instead of
		/// returning an empty string.
		/// </summary>
		public static string ReturnMonetaire(double d)
		{
			System.Globalization.NumberFormatInfo numberFormatInfo = (System.Globalization.NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
			numberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.LocalComportement.TailleDecimal;
			return string.Format(numberFormatInfo, "{0:C}", d).Trim();
		}

		public static string ReturnDate(DateTime d)
		{
			DateTime d2 = d;
			// Years below 1000 give an empty string, which covers DateTime.MinValue (year 1);
			// other dates use the culture's short date pattern.
			if (d2.Year < 1000)
			{
				return "";
			}
			return string.Format(LoadResources.LoadPack.CurrentCulture, "{0:d}", d).Trim();
		}

		public static string ReturnDate(object o)
		{
			// Values that are not DateTime, including DBNull and null, give an empty string.
			if (o is DateTime)
			{
				if (((DateTime)o).Year < 1000)
				{
					return "";
				}
				return string.Format(LoadResources.LoadPack.CurrentCulture, "{0:d}", (DateTime)o).Trim();
			}
			return "";
		}

		public static string ReturnEntier(int i32)
		{
			// Zero gives an empty string; otherwise "n0" groups thousands without decimals, so
			// 1234567 becomes 1,234,567 in an English culture.
			if (i32 != 0)
			{
				return string.Format(LoadResources.LoadPack.CurrentCulture, "{0:n0}", i32).Trim();
			}
			return "";
		}

		public static string ReturnEntier(long i32)
		{
			if (i32 != 0L)
			{
				return string.Format(LoadResources.LoadPack.CurrentCulture, "{0:n0}", i32).Trim();
			}
			return "";
		}

		public static string ReturnEntier(object o)
		{
			// Converts the supported types to long. Double and decimal are rounded by
			// Convert.ToInt64 to the nearest integer with halves going to even, so 2.5 gives 2 and
			// 3.7 gives 4, and a value outside the long range throws OverflowException.
			// Unsupported types count as 0 and, like zero, give an empty string.
			long num = 0L;
			if (o is long)
			{
				num = (long)o;
			}
			else if (o is int)
			{
				num = Convert.ToInt64((int)o);
			}
			else if (o is short)
			{
				num = Convert.ToInt64((short)o);
			}
			else if (o is byte)
			{
				num = Convert.ToInt64((byte)o);
			}
			else if (o is double)
			{
				num = Convert.ToInt64((double)o);
			}
			else if (o is decimal)
			{
				num = Convert.ToInt64((decimal)o);
			}
			else if (o is DBNull)
			{
				num = 0L;
			}
			if (num != 0L)
			{
				return string.Format(LoadResources.LoadPack.CurrentCulture, "{0:n0}", num).Trim();
			}
			return "";
		}

		public static string ReturnEntier0(object o)
		{
			// Same conversion as ReturnEntier(object), but zero is formatted as "0" instead of an
			// empty string.
			long num = 0L;
			if (o is long)
			{
				num = (long)o;
			}
			else if (o is int)
			{
				num = Convert.ToInt64((int)o);
			}
			else if (o is short)
			{
				num = Convert.ToInt64((short)o);
			}
			else if (o is byte)
			{
				num = Convert.ToInt64((byte)o);
			}
			else if (o is double)
			{
				num = Convert.ToInt64((double)o);
			}
			else if (o is decimal)
			{
				num = Convert.ToInt64((decimal)o);
			}
			else if (o is DBNull)
			{
				num = 0L;
			}
			return string.Format(LoadResources.LoadPack.CurrentCulture, "{0:n0}", num).Trim();
		}

		public static long ConvertEntier(object o)
		{
			// Same type handling and rounding as ReturnEntier(object), returning the number
			// itself; unsupported types and null give 0.
			long num = 0L;
			if (o is long)
			{
				num = (long)o;
			}
			else if (o is int)
			{
				num = Convert.ToInt64((int)o);
			}
			else if (o is short)
			{
				num = Convert.ToInt64((short)o);
			}
			else if (o is byte)
			{
				num = Convert.ToInt64((byte)o);
			}
			else if (o is double)
			{
				num = Convert.ToInt64((double)o);
			}
			else if (o is decimal)
			{
				num = Convert.ToInt64((decimal)o);
			}
			else if (o is DBNull)
			{
				num = 0L;
			}
			return num;
		}

		/// <summary>
		/// Parses the text as a double in the current culture and then truncates it, so "3,7" in a
		/// culture with a decimal comma gives 3. Text that cannot be parsed is rethrown as a
		/// FENBEZO_Exception that names the expected type.
		/// </summary>
		public static int ReturnEntier(string s32)
		{
			try
			{
				// Null and blank text return 0 before any parsing.
				if (s32 == null)
				{
					return 0;
				}
				if (s32.Trim() == "")
				{
					return 0;
				}
				// The cast truncates toward zero, so -3.7 gives -3.
				return (int)Convert.ToDouble(s32, LoadResources.LoadPack.CurrentCulture);
			}
			catch (Exception ex)
			{
				throw new logger.FENBEZO_Exception(ex, 0x1000009, new object[]
				{
					LoadResources.LoadPack.Translate("Entier")
				});
			}
		}

		public static string ReturnDouble(double D)
		{
			// Formats with the shared _FormatDecimal pattern; zero gives an empty string.
			if (D != 0.0)
			{
				return string.Format(LoadResources.LoadPack.CurrentCulture, BListView._FormatDecimal, D).Trim();
			}
			return "";
		}

		public static string ReturnDouble(object o)
		{
			// Supported numeric types become double and unsupported types count as 0; zero gives
			// an empty string.
			double num = 0.0;
			if (o is double)
			{
				num = (double)o;
			}
			else if (o is decimal)
			{
				num = Convert.ToDouble((decimal)o);
			}
			else if (o is long)
			{
				num = Convert.ToDouble((long)o);
			}
			else if (o is int)
			{
				num = Convert.ToDouble((int)o);
			}
			else if (o is short)
			{
				num = Convert.ToDouble((short)o);
			}
			else if (o is byte)
			{
				num = Convert.ToDouble((byte)o);
			}
			else if (o is DBNull)
			{
				num = 0.0;
			}
			if (num != 0.0)
			{
				return string.Format(LoadResources.LoadPack.CurrentCulture, BListView._FormatDecimal, num).Trim();
			}
			return "";
		}

		public static string ReturnDouble0(object o)
		{
			// Like ReturnDouble(object), but zero is formatted through _FormatDecimal instead of
			// becoming empty.
			double num = 0.0;
			if (o is double)
			{
				num = (double)o;
			}
			else if (o is decimal)
			{
				num = Convert.ToDouble((decimal)o);
			}
			else if (o is long)
			{
				num = Convert.ToDouble((long)o);
			}
			else if (o is int)
			{
				num = Convert.ToDouble((int)o);
			}
			else if (o is short)
			{
				num = Convert.ToDouble((short)o);
			}
			else if (o is byte)
			{
				num = Convert.ToDouble((byte)o);
			}
			else if (o is DBNull)
			{
				num = 0.0;
			}
			return string.Format(LoadResources.LoadPack.CurrentCulture, BListView._FormatDecimal, num).Trim();
		}

		public static double ConvertDouble(object o)
		{
			// Same conversions as ReturnDouble(object), returning the number; unsupported types
			// and null give 0.
			double result = 0.0;
			if (o is double)
			{
				result = (double)o;
			}
			else if (o is decimal)
			{
				result = Convert.ToDouble((decimal)o);
			}
			else if (o is long)
			{
				result = Convert.ToDouble((long)o);
			}
			else if (o is int)
			{
				result = Convert.ToDouble((int)o);
			}
			else if (o is short)
			{
				result = Convert.ToDouble((short)o);
			}
			else if (o is byte)
			{
				result = Convert.ToDouble((byte)o);
			}
			else if (o is DBNull)
			{
				result = 0.0;
			}
			return result;
		}

		public static double ReturnDouble(string sD)
		{
			if (sD == null)
			{
				return 0.0;
			}
			if (sD == "")
			{
				return 0.0;
			}
			return Convert.ToDouble(sD, LoadResources.LoadPack.CurrentCulture);
		}

		public static string ReturnPourcentage(object o)
		{
			// "P" multiplies by 100 and adds the culture's percent sign, so 0.15 shows as 15
			// percent with the culture's default percent decimals; zero or an unsupported type
			// gives an empty string.
			double num = 0.0;
			if (o is double)
			{
				num = (double)o;
			}
			else if (o is decimal)
			{
				num = Convert.ToDouble((decimal)o);
			}
			else if (o is long)
			{
				num = Convert.ToDouble((long)o);
			}
			else if (o is int)
			{
				num = Convert.ToDouble((int)o);
			}
			else if (o is short)
			{
				num = Convert.ToDouble((short)o);
			}
			else if (o is byte)
			{
				num = Convert.ToDouble((byte)o);
			}
			else if (o is DBNull)
			{
				num = 0.0;
			}
			if (num != 0.0)
			{
				return string.Format(LoadResources.LoadPack.CurrentCulture, "{0:P}", num).Trim();
			}
			return "";
		}

		public static string ReturnPourcentage(double P)
		{
			if (P != 0.0)
			{
				return string.Format(LoadResources.LoadPack.CurrentCulture, "{0:P}", P).Trim();
			}
			return "";
		}

		public static double ReturnPourcentage(string sP)
		{
			if (sP == null)
			{
				return 0.0;
			}
			// Removes the first '%' and parses the rest without dividing by 100, so text showing
			// 15 % returns 15, not the 0.15 that formats to it.
			int num = sP.IndexOf("%");
			if (num >= 0)
			{
				sP = sP.Remove(num, 1);
			}
			if (sP == "")
			{
				return 0.0;
			}
			return Convert.ToDouble(sP, LoadResources.LoadPack.CurrentCulture);
		}

		private void MBrowse_Popup(object sender, EventArgs e)
		{
			// Event-handler signature that forwards to the parameterless MBrowse_Popup.
			this.MBrowse_Popup();
		}

		public void CloseTree()
		{
			// A negative _Niveau marks a closed level; nothing happens when the list has no
			// _ListTree.
			if (this._Items._ListTree == null)
			{
				return;
			}
			// _ImediateModification is off while levels change and is turned back on only when
			// unefois is false.
			this._ImediateModification = false;
			// Rows with a positive level close themselves; the loop runs from the last row down.
			for (int i = this._Items.Count - 1; i >= 0; i--)
			{
				if (this._Items[i]._Niveau > 0)
				{
					this._Items[i].CloseTree();
				}
			}
			// Every tree node with a positive level then has it negated, so 2 becomes -2, which
			// OpenTree reverses.
			for (int i = 0; i < this._Items._ListTree.Count; i++)
			{
				if (this._Items._ListTree[i]._Niveau > 0)
				{
					this._Items._ListTree[i]._Niveau = -this._Items._ListTree[i]._Niveau;
				}
			}
			if (!this.unefois)
			{
				this._ImediateModification = true;
			}
			// The scroll range is reset to the new row count and the view returns to the first
			// row.
			this.bvScrollBar.Maximum = this._Items.Count - 1;
			this._PremierVisible = 0;
			this.bvScrollBar.Invalidate();
			this.bPanel.Invalidate();
		}

		/// <summary>
		/// Mirror of CloseTree: it opens rows with a negative level and flips negative levels back
		/// to positive, but unlike CloseTree it keeps the first visible row.
		/// </summary>
		public void OpenTree()
		{
			if (this._Items._ListTree == null)
			{
				return;
			}
			this._ImediateModification = false;
			for (int i = 0; i < this._Items.Count; i++)
			{
				if (this._Items[i]._Niveau < 0)
				{
					this._Items[i].OpenTree();
				}
			}
			for (int i = 0; i < this._Items._ListTree.Count; i++)
			{
				if (this._Items._ListTree[i]._Niveau < 0)
				{
					this._Items._ListTree[i]._Niveau = -this._Items._ListTree[i]._Niveau;
				}
			}
			if (!this.unefois)
			{
				this._ImediateModification = true;
			}
			this.bvScrollBar.Maximum = this._Items.Count - 1;
			this.bvScrollBar.Invalidate();
			this.bPanel.Invalidate();
		}

		public void CheckBoxAll(BColumnHeader CheckColumn)
		{
			// For the tree column, only leaves (_NBChild 0) are set through CheckTree, and only
			// they go into the event. For any other column, every row's cell Tag becomes Checked
			// and the event carries the whole item collection.
			if (this._TreeColumn != null && this._TreeColumn == CheckColumn)
			{
				List<BListViewItem> list = new List<BListViewItem>();
				for (int i = 0; i < this._Items._ListTree.Count; i++)
				{
					if (this._Items._ListTree[i]._NBChild == 0)
					{
						this._Items._ListTree[i].CheckTree = CheckState.Checked;
						list.Add(this._Items._ListTree[i]);
					}
				}
				if (this.EvCheckBoxChange != null)
				{
					this.EvCheckBoxChange(this, new EventArgsCheckBox(list, CheckColumn));
				}
			}
			else
			{
				for (int i = 0; i < this._Items.Count; i++)
				{
					this._Items[i].data[CheckColumn.Index].Tag = CheckState.Checked;
				}
				if (this.EvCheckBoxChange != null)
				{
					this.EvCheckBoxChange(this, new EventArgsCheckBox(this._Items, CheckColumn));
				}
			}
			this.Invalidate();
		}

		public void UnCheckBoxAll(BColumnHeader CheckColumn)
		{
			// In the tree column, every node is set Unchecked through CheckTree, but the event
			// still lists only leaves.
			if (this._TreeColumn != null && this._TreeColumn == CheckColumn)
			{
				List<BListViewItem> list = new List<BListViewItem>();
				for (int i = 0; i < this._Items._ListTree.Count; i++)
				{
					this._Items._ListTree[i].CheckTree = CheckState.Unchecked;
					if (this._Items._ListTree[i]._NBChild == 0)
					{
						list.Add(this._Items._ListTree[i]);
					}
				}
				if (this.EvCheckBoxChange != null)
				{
					this.EvCheckBoxChange(this, new EventArgsCheckBox(list, CheckColumn));
				}
			}
			else
			{
				for (int i = 0; i < this._Items.Count; i++)
				{
					this._Items[i].data[CheckColumn.Index].Tag = CheckState.Unchecked;
				}
				if (this.EvCheckBoxChange != null)
				{
					this.EvCheckBoxChange(this, new EventArgsCheckBox(this._Items, CheckColumn));
				}
			}
			this.Invalidate();
		}

		public void InvertCheckBox(BColumnHeader InvertColumn)
		{
			// Reads each cell's Tag, treats anything that is not a CheckState as Unchecked, and
			// swaps Checked and Unchecked; Indeterminate cells keep their state.
			if (this._TreeColumn != null && this._TreeColumn == InvertColumn)
			{
				List<BListViewItem> list = new List<BListViewItem>();
				for (int i = 0; i < this._Items._ListTree.Count; i++)
				{
					CheckState checkState = CheckState.Unchecked;
					if (this._Items._ListTree[i].data[InvertColumn.Index].Tag is CheckState)
					{
						checkState = (CheckState)this._Items._ListTree[i].data[InvertColumn.Index].Tag;
					}
					if (checkState == CheckState.Unchecked)
					{
						this._Items._ListTree[i].CheckTree = CheckState.Checked;
					}
					else if (checkState == CheckState.Checked)
					{
						this._Items._ListTree[i].CheckTree = CheckState.Unchecked;
					}
					// Leaves are reported whether or not their state changed.
					if (this._Items._ListTree[i]._NBChild == 0)
					{
						list.Add(this._Items._ListTree[i]);
					}
				}
				if (this.EvCheckBoxChange != null)
				{
					this.EvCheckBoxChange(this, new EventArgsCheckBox(list, InvertColumn));
				}
			}
			else
			{
				for (int i = 0; i < this._Items.Count; i++)
				{
					CheckState checkState = CheckState.Unchecked;
					if (this._Items[i].data[InvertColumn.Index].Tag is CheckState)
					{
						checkState = (CheckState)this._Items[i].data[InvertColumn.Index].Tag;
					}
					if (checkState == CheckState.Unchecked)
					{
						this._Items[i].data[InvertColumn.Index].Tag = CheckState.Checked;
					}
					else if (checkState == CheckState.Checked)
					{
						this._Items[i].data[InvertColumn.Index].Tag = CheckState.Unchecked;
					}
				}
				if (this.EvCheckBoxChange != null)
				{
					this.EvCheckBoxChange(this, new EventArgsCheckBox(this._Items, InvertColumn));
				}
			}
			this.Invalidate();
		}

		public virtual bool DoitOnTrier()
		{
			// Sorting is needed when at least one visible column has AutoTrie set and an image
			// index other than -1; null Columns means no sort.
			if (this.Columns == null)
			{
				return false;
			}
			bool result = false;
			foreach (BColumnHeader current in this.Columns)
			{
				if (current.ImageIndex != -1 && current.AutoTrie && !current.NonVisible)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		public virtual void OrderList()
		{
			// The selected item, not its index, is kept so that the selection can follow it to its
			// new position.
			BListViewItem indexSelection = null;
			if (this.SelectValide())
			{
				indexSelection = this.Items[this.Selected];
			}
			// Sorting runs under a lock on the control, and only when the list was flagged
			// modified or the comparer reports a difference through Diff.
			lock (this)
			{
				if (this.DoitOnTrier())
				{
					BListView.myReverserClass component = new BListView.myReverserClass(this);
					if (this._ModifListe || component.Diff)
					{
						try
						{
							// A CancelException or InvalidOperationException from the sort is
							// swallowed, and the items stay in whatever order the sort left them.
							this.Items.Sort(component);
						}
						catch (CancelException)
						{
						}
						catch (InvalidOperationException)
						{
						}
					}
					// The modified flag is cleared whenever sorting was required, even if the sort
					// did not run or was cut short.
					this._ModifListe = false;
				}
			}
			// Always called, whether or not a sort happened, to reselect the remembered item and
			// clamp the selection.
			this.OrderList(ref indexSelection, this.Items, true);
		}

		public virtual void OrderList(ref BListViewItem IndexDeSelection, BListViewItemCollection ItemsTrie, bool newSelect)
		{
			try
			{
				BListViewItem indexSelection = null;
				if (IndexDeSelection != null)
				{
					indexSelection = IndexDeSelection;
				}
				if (ItemsTrie.Count > 0)
				{
					// Assigning Tailleligne to itself runs its setter again against the new item
					// collection.
					if (Items != ItemsTrie)
					{
						Items = ItemsTrie;
						Tailleligne = Tailleligne;
					}
					if (indexSelection != null)
					{
						// IndexOf gives -1 when the remembered item is no longer in the list, and
						// the clamping below then moves the selection to the first row.
						int num = ItemsTrie.IndexOf(indexSelection);
						if (newSelect)
						{
							if (num != this.Selected)
							{
								this.Selected = num;
							}
							else
							{
								// Selected is unchanged, so the selection is announced explicitly
								// instead of through the property.
								this.AnnounceNewSelection();
							}
						}
						else if (num != this.Selected)
						{
							this._Selected = num;
						}
					}
				}
				else
				{
					if (Items != ItemsTrie)
					{
						Items = ItemsTrie;
						Tailleligne = Tailleligne;
					}
					if (indexSelection != null)
					{
						int num2 = ItemsTrie.IndexOf(indexSelection);
						if (newSelect)
						{
							if (num2 != this.Selected)
							{
								this.Selected = num2;
							}
							else
							{
								this.AnnounceNewSelection();
							}
						}
						else
						{
							this._Selected = num2;
						}
					}
				}
				// Without a remembered item, a valid current selection is still announced when
				// newSelect is set.
				if (IndexDeSelection == null && this.SelectValide() && newSelect)
				{
					this.AnnounceNewSelection();
				}
				// newSelect decides between the Selected property and the bare _Selected field.
				// Clamping example: with 5 rows, index 7 becomes 4 and -1 becomes 0; an empty list
				// leaves the index at -1.
				if (newSelect)
				{
					if (this._Selected >= ItemsTrie.Count)
					{
						this.Selected = ItemsTrie.Count - 1;
					}
					if (this._Selected < 0 && ItemsTrie.Count > 0)
					{
						this.Selected = 0;
					}
				}
				else
				{
					if (this._Selected >= ItemsTrie.Count)
					{
						this._Selected = ItemsTrie.Count - 1;
					}
					if (this._Selected < 0 && ItemsTrie.Count > 0)
					{
						this._Selected = 0;
					}
				}
			}
			catch (Exception ex)
			{
				// Any failure is wrapped in a FENBEZO_Exception with its own code.
				throw new logger.FENBEZO_Exception(ex, 0x100000C, Array.Empty<object>());
			}
		}

		public void EditPremiereCase()
		{
			// pedit blocks reentrant calls made while an edit is being opened, and the counter is
			// lowered in finally.
			if (this.pedit != 0)
			{
				return;
			}
			try
			{
				this.pedit++;
				// Starts at the selected row and walks down to the first row that CanIEditLine
				// allows in the current column; if none is found, nothing is edited.
				if (!this.CaseEditActivate && this._Selected >= 0 && this._Selected < this.Items.Count)
				{
					int num = this._Selected;
					do
					{
						if (this.CanIEditLine(this._ColSelect, num))
						{
							this._Selected = num;
							// With no column chosen, the search for an editable column starts at
							// the first column, otherwise at the current one; if no column
							// qualifies, ColSelect stays as it was.
							if (this._ColSelect <= 0)
							{
								for (int i = 0; i < this._Columns.Count; i++)
								{
									if (this._Columns[i].GetColonneEdit(num))
									{
										this.ColSelect = i;
										break;
									}
								}
							}
							else
							{
								for (int i = this._ColSelect; i < this._Columns.Count; i++)
								{
									if (this._Columns[i].GetColonneEdit(num))
									{
										this.ColSelect = i;
										break;
									}
								}
							}
							// Edit mode is entered only when row and column are in range, and the
							// input control for the column's _TypeSaisie then gets all its text
							// selected.
							if (num >= 0 && num < this.Items.Count && this._ColSelect >= 0 && this._ColSelect < this.Columns.Count)
							{
								this.CaseEditActivate = true;
								this._ForceLoadEdit = true;
								this._LectureSaisie();
								this._ControlSaisies[this._Columns[this._ColSelect]._TypeSaisie].SelectAll();
							}
							this.Invalidate();
							return;
						}
						num++;
					}
					while (num < this.Items.Count);
				}
			}
			finally
			{
				this.pedit--;
			}
		}

		public void EditCase(int Ligne, int Colonne)
		{
			// Requires _SaisieBox plus both the column's and the line's edit checks. The row and
			// column are set through fields, not properties, and an out-of-range pair refreshes
			// instead of editing.
			if (this._SaisieBox && this._Columns[Colonne].GetColonneEdit(Ligne) && this.CanIEditLine(Colonne, Ligne))
			{
				this._ColSelect = Colonne;
				this._Selected = Ligne;
				if (this._Selected >= 0 && this._Selected < this.Items.Count && this._ColSelect >= 0 && this._ColSelect < this.Columns.Count)
				{
					this.CaseEditActivate = true;
					this._ForceLoadEdit = true;
					this._LectureSaisie();
					this._ControlSaisies[this._Columns[this._ColSelect]._TypeSaisie].SelectAll();
				}
				else
				{
					this.Refresh();
				}
				this.Invalidate();
			}
		}

		public ControlSaisie GetControlSaisie()
		{
			if (this._Columns == null)
			{
				return null;
			}
			// Returns the input control for the selected column's _TypeSaisie, or null when there
			// are no columns or either index is out of range.
			if (this._ColSelect >= 0 && this._ColSelect < this._Columns.Count && this._Columns[this._ColSelect]._TypeSaisie >= 0 && this._Columns[this._ColSelect]._TypeSaisie < this._ControlSaisies.Count)
			{
				return this._ControlSaisies[this._Columns[this._ColSelect]._TypeSaisie];
			}
			return null;
		}

		public void EnsureVisibleColumn(int Index)
		{
			// Does nothing without an active horizontal scroll bar or for Index -1.
			if (!this.bhScrollBar.Actif || Index == -1)
			{
				return;
			}
			int num = 0;
			int num2 = 0;
			BColumnHeader bColumnHeader = null;
			if (this._MultiSelect)
			{
				num += this.benColumnCheck0.Width;
			}
			// num2 ends as the summed width of the columns enumerated before the target, which is
			// its left edge in scroll coordinates.
			foreach (BColumnHeader current in this._Columns)
			{
				if (current.Index == Index)
				{
					bColumnHeader = current;
				}
				num += current.ControlHeader.Width;
				if (bColumnHeader == null)
				{
					num2 += current.ControlHeader.Width;
				}
			}
			// Right edge of the target relative to the visible area.
			int num3 = num2 - this.bhScrollBar.Value + bColumnHeader.ControlHeader.Width;
			// Left edge scrolled off: scroll so the column starts at the left, capped at Maximum.
			if (num2 - this.bhScrollBar.Value < 0)
			{
				if (num2 < this.bhScrollBar.Maximum)
				{
					this.bhScrollBar.Value = num2;
				}
				else
				{
					this.bhScrollBar.Value = this.bhScrollBar.Maximum;
				}
				// Headers are moved by the negated scroll value before repainting.
				this._CalculPosHeader(-this.bhScrollBar.Value);
				this.Invalidate();
				return;
			}
			// Right edge past the panel: scroll so the column ends at the panel's right edge,
			// capped at Maximum; for example, left 300, width 100 and panel 250 give value 150.
			if (num3 > this.bPanel.Width)
			{
				if (num2 + bColumnHeader.ControlHeader.Width - this.bPanel.Width < this.bhScrollBar.Maximum)
				{
					this.bhScrollBar.Value = num2 + bColumnHeader.ControlHeader.Width - this.bPanel.Width;
				}
				else
				{
					this.bhScrollBar.Value = this.bhScrollBar.Maximum;
				}
				this._CalculPosHeader(-this.bhScrollBar.Value);
				this.Invalidate();
			}
		}

		public void EnsureVisibleColumn(BColumnHeader colonne)
		{
			this.EnsureVisibleColumn(colonne.Index);
		}

		private void bvScrollBar_VisibleChanged(object sender, EventArgs e)
		{
			// Forwards the vertical bar's visibility change as ChangeVisibleVScrollbar, with the
			// list as sender.
			if (this.ChangeVisibleVScrollbar != null)
			{
				this.ChangeVisibleVScrollbar(this, e);
			}
		}

		private void bhScrollBar_VisibleChanged(object sender, EventArgs e)
		{
			// Forwards the horizontal bar's visibility change as ChangeVisibleHScrollbar, with the
			// list as sender.
			if (this.ChangeVisibleHScrollbar != null)
			{
				this.ChangeVisibleHScrollbar(this, e);
			}
		}

		public bool IsHScrollVisible()
		{
			return this.bhScrollBar.Visible;
		}

		public bool IsVScrollVisible()
		{
			return this.bvScrollBar.Visible;
		}

		public void SelectAll()
		{
			// Acts only in multi-select mode: the list is rebuilt with every row,
			// EvMultiSelectChange fires if anything was cleared or added, and SelectedIndexChanged
			// fires on every call.
			if (this._MultiSelect)
			{
				bool flag = false;
				if (this._ListeMultiSelect.Count > 0)
				{
					this._ListeMultiSelect.Clear();
					flag = true;
				}
				if (this._Selected < 0 && this._Selected >= this.Items.Count)
				{
					this.Selected = this.Items.Count - 1;
				}
				for (int i = 0; i < this.Items.Count; i++)
				{
					this._ListeMultiSelect.Add(this.Items[i]);
					flag = true;
				}
				if (flag && this.EvMultiSelectChange != null)
				{
					this.EvMultiSelectChange(this, EventArgs.Empty);
				}
				if (this.SelectedIndexChanged != null)
				{
					this.SelectedIndexChanged(this, EventArgs.Empty);
				}
				this.Invalidate();
			}
		}
	}
}
