/*
 * Runs one read-only SELECT query through SQLReader and shows the rows in the result list, or
 * shows a message in the error pane that replaces the list. A query is typed in, or loaded from a
 * query archive, which then triggers a run. _Execution checks the text and starts the reader.
 * sqlReader_DatasTraitment builds the column headers and rows and stores them on the reader.
 * sqlReader_DatasReady then loads them into the list and enables saving. Editing the text hides
 * the error pane and disables saving again, so only text that has just produced a result can be
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using logger;

using DesignProgress;
using DalvaFen;
using RepGestionSQL;
using LienSGBDM;
using RepMetier;
using Listes;
using LoadResources;
using IOLicence.Distribution;
using TemplateObjet;

namespace ManagedReports
{
	public partial class QueryLauncher : ObnoTor.VForm
	{
		public QueryLauncher()
		{
			InitializeComponent();

			// Without the "SQL" licence specific, the user cannot type or save queries, and can
			// only run archives that pass the authentication check in vButtonFromFile_Click.
			if (!LienSGBDM.SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("SQL"))
			{
				vTextBoxQuery.Enabled = false;
				vButtonSave.Enabled = false;
			}
		}

		private void vButtonErase_Click(object sender, EventArgs e)
		{
			vTextBoxQuery.Text = "SELECT ";
		}

		/// <summary>
		/// Collapses the result list so that the error text takes the whole result area;
		/// vTextBoxQuery_TextChanged restores the list.
		/// </summary>
		private void DisplayError(string error)
		{
			vTextBoxErr.Text = error;
			vSplitContainerResult.Panel1Collapsed = true;
			vSplitContainerResult.Panel2Collapsed = false;
		}

		private void vTextBoxQuery_TextChanged(object sender, EventArgs e)
		{
			vSplitContainerResult.Panel1Collapsed = false;
			vSplitContainerResult.Panel2Collapsed = true;
			vButtonSave.Enabled = false;
		}

		#region Execution de la requête

		private void vButtonExecute_Click(object sender, EventArgs e)
		{
			_Execution();
		}
		private void _Execution()
		{
			string query = vTextBoxQuery.Text;
			// The prefix check ignores case but needs a trailing space: "select * from t" passes,
			// while "SELECT" alone or "SELECT" followed by a line break fails.
			if (!query.ToUpper().StartsWith("SELECT "))
			{
				DisplayError("Requête SQL invalide : uniquement requête de type SELECT !");
				return;
			}

			SQLReader sqlReader = new SQLReader(query);
			// Both handlers must be attached before BeginExecute, or the results would not be
			// collected or shown.
			sqlReader.DatasTraitment += new LienSGBDM.SQLReader.DataTraitmentEventHandler(sqlReader_DatasTraitment);
			sqlReader.DatasReady += new LienSGBDM.SQLReader.DataReadyEventHandler(sqlReader_DatasReady);
			sqlReader.BeginExecute(this);
		}
		private void sqlReader_DatasTraitment(LienSGBDM.SQLReader Reader, SQLReaderResult SqlDataResult)
		{
			BListViewItemCollection rowItems = new BListViewItemCollection();
			List<BColumnHeader> ColumnHeaders = new List<BColumnHeader>();
			// Headers are built only while reading the first row, so a query that returns no rows
			// yields no headers and no items.
			bool computeColumn = true;
			while (SqlDataResult.DataReader.Read())
			{
				// Called once per row, so a cancellation stops the read between rows.
				Reader.CancelCheck();
				int nbChamps = SqlDataResult.DataReader.FieldCount;
				BListViewItem lvi = new BListViewItem(nbChamps);
				for (int i=0; i<nbChamps; i++)
				{
					if (computeColumn)
					{
						BColumnHeader ch = new BColumnHeader();
						string fieldTitle = SqlDataResult.DataReader.GetName(i);
						// mise en forme de titré (première lettre en majuscule)
						ch.Text = fieldTitle.Length > 0 ? fieldTitle.Substring(0, 1).ToUpper() + fieldTitle.Substring(1, fieldTitle.Length-1) : fieldTitle;
						ch.Width = 75;
						ch.FormatChamp = ColumnCasing.NOCHANGE;
						ColumnHeaders.Add(ch);
					}
					lvi.data[i].donnee = Convert.ToString(SqlDataResult.DataReader.GetValue(i));
				}
				computeColumn = false;
				rowItems.Add(lvi);
			}
			// Slot 0 holds the header list and slot 1 the row collection; sqlReader_DatasReady
			// casts them back in this order.
			Reader.ContextReturnData = new object[2] { ColumnHeaders, rowItems };
		}
		private void sqlReader_DatasReady(LienSGBDM.SQLReader Reader, SQLReaderResult SqlDataResult)
		{
			if (Reader.ContextReturnData != null)
			{
				bListViewResult.BeginUpdate();
				try
				{
					bListViewResult.Columns.Clear();
					bListViewResult.Columns.AddRange(((List<BColumnHeader>)((object[])Reader.ContextReturnDatas)[0]).ToArray());
					bListViewResult.Items = (BListViewItemCollection)((object[])Reader.ContextReturnDatas)[1];
				}
				finally
				{
					bListViewResult.EndUpdate();
				}

				vButtonSave.Enabled = true;
			}
		}

		#endregion

		#region Import d'un fichier pour exécution

		private void vButtonFromFile_Click(object sender, EventArgs e)
		{
			openFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if (openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				try
				{
					DistributionFile<QueryExportFormat> distFile = DistributionFile<QueryExportFormat>.ImportFromStdAuthArchiveXml(openFileDialog1.FileName);
					if (distFile == null)
						throw new Exception(LoadPack.Translate("Format de fichier non reconnu !"));

					// on teste la signature
					if (!LienSGBDM.SGBDM.Replicateur.CurrentLicence.ContainsAllSpecifics("SQL") && !distFile.IsAuthentified)
						throw new SignatureException();

					// Removes carriage returns, drops empty lines and lines starting with // or
					// --, and joins the rest with spaces. For example, "-- note\nSELECT a\nFROM t"
					// becomes "SELECT a FROM t ". Only the first kept line must start with
					// "select"; later lines are not checked.
					string[] lines = distFile.Data.Query.Replace("\r", "").Split('\n');
					StringBuilder sb = new StringBuilder();
					bool firstSelectDetected = false;
					foreach (string line in lines)
					{
						if (line.Length > 0 && !line.StartsWith("//") && !line.StartsWith("--"))
						{
							if (!line.ToLower().StartsWith("select") && !firstSelectDetected)
								throw new FENBEZO_Exception(50331652);
							firstSelectDetected = true;
							sb.Append(line);
							sb.Append(" ");
						}
					}
					if (sb.Length <= 0)
						throw new FENBEZO_Exception(50331652);

					// Setting the text fires vTextBoxQuery_TextChanged, which resets the panes
					// before the click runs the query.
					vTextBoxQuery.Text = sb.ToString();

					vButtonExecute.PerformClick();
				}
				catch (Exception e2)
				{
					// Any failure, including a bad signature or format, is only logged, and the
					// query box keeps its previous text.
					ULog.AppLog.Error(e2);
				}
			}
		}

		#endregion

		#region Enregistrement dans un fichier

		private void vButtonSave_Click(object sender, EventArgs e)
		{
			saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

			if (saveFileDialog1.ShowDialog() == DialogResult.OK)
			{
				// on construit le fichier d'échange
				QueryExportFormat query = new QueryExportFormat(vTextBoxQuery.Text);

				// on le sauvegarde normalement
				DistributionFile<QueryExportFormat> distFile = new DistributionFile<QueryExportFormat>(query);
				distFile.Save(saveFileDialog1.FileName);

				MessageBox.Show(this, "Requête enregistrée avec succès.", "Sauvegarde");
			}
		}

		#endregion

		private void vButtonClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Each time the list finishes building, the query in the box runs again.
		/// </summary>
		private void bListViewResult_ApresConstructionListe(object sender, EventBrowseArgs e)
		{
			this._Execution();
		}
	}

	/// <summary>
	/// Holds the query text that vButtonSave_Click writes to an archive and vButtonFromFile_Click
	/// reads back.
	/// </summary>
	public class QueryExportFormat : SerializableXml<QueryExportFormat>
	{
		public string Query = "";
		public QueryExportFormat(string query)
		{
			Query = query;
		}
		public QueryExportFormat()
		{
		}
	}

}
