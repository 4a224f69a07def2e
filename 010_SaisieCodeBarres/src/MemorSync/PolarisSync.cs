/*
 * Lets the user bring barcode files captured on a mobile device into the database. A header load
 * connects through the WMFiles helper and reads the file headers. It then sends store, supplier,
 * seller, sub-family and barcode lists, written first to local .dat files, and BuildListFiles
 * fills the grid. Recovering selected files downloads each one in a background Traitment, turns
 * its records into replication instructions and queues each created entry in _BonsToUpdate.
 * FinDeTraitement then opens the queued entries one by one and offers to delete the files on the
 * device. _ListMagasins and _ListFournisseurs are filled during the header load and give the grid
 * its labels; _Codes_Magasin caches store numbers for the import.
 */
namespace SaisieCodeBarres.MemorSync {
	#region Using Directives

	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Data;
	using System.Drawing;
	using System.IO;
	using System.Text;
	using System.Windows.Forms;
	using System.Data.SqlClient;
	using System.Threading;
	using System.Security;
	using OpenNETCF.Desktop.Communication;
	using LoadResources;
	using RepGestionSQL;
	using ImpressionDirect;

	using DesignProgress;
	using IOLicence;
	using LienSGBDM;
	using ObnoTor;
	using DalvaFen;
	using RepClient;
	using TemplateObjet;
	using SaisieCodeBarres.Communication;
	using RepGestionBase.Replication;
	using RepGestionBase;
	using logger;


	#endregion

	public partial class PolarisSync : ObnoTor.VForm {
		#region Variables privées
		/// <summary>
		/// Helper that holds the device connection and the downloaded headers; BuildListFiles and
		/// the closing handler enumerate it as toEntete items, and every file transfer goes through
		/// it.
		/// </summary>
		private WMFiles _ListFiles;
		#endregion
		private System.Windows.Forms.Panel panel1;
		private VegaControl.VButton buttonRecup;
		private VegaControl.VButton buttonRefresh;
		private VegaControl.VPictureBox pictureBox1;
		private VegaControl.VLabel labelWarning;
		private VegaControl.VLabel labelLegend;
		private Listes.ListeAvecBouton listeFichiers;
		private Listes.BColumnHeader bColumnHeader1;
		private Listes.BColumnHeader bColumnHeader2;
		private Listes.BColumnHeader bColumnHeader3;
		private Listes.BColumnHeader bColumnHeader4;
		private Listes.BStyle bStyle1;
		private Listes.BStyle bStyle2;
		/// <summary>
		/// True from the start of LoadHeaders' background run until its completion handler; while
		/// it is set, Refresh only rechecks the connection instead of starting a second load.
		/// </summary>
		private bool _bLoadingHeaders = false;
		private VegaControl.VLabel labelDesc;

		/// <summary>
		/// One created entry waiting for FinDeTraitement: the internal number returned by
		/// WriteEntetes, the file label, and the type it is opened as.
		/// </summary>
		private class DonneeFile {
			public readonly WMTypeFile WMTypeFile;
			public readonly string no_entete = "";
			public readonly string Nom = "";
			public DonneeFile(string No_Ent, string Nom, WMTypeFile WMTypeFile) {
				no_entete = No_Ent;
				this.Nom = Nom;
				this.WMTypeFile = WMTypeFile;
			}
		}

		/// <summary>
		/// Number of line instructions sent per replicator call in TraitementFichier; e.g. 45
		/// records give a header plus blocks of 20, 20 and 4.
		/// </summary>
		const int _BlocInstructions = 20;
		private static int _CodeMag;
		private static int _CodeCaisse;

		/// <summary>
		/// Three-digit text of a static store code: setting "007" stores 7 and reading gives back
		/// "007"; a non-numeric value makes Convert.ToInt32 throw FormatException, and null stores
		/// 0.
		/// </summary>
		public static string CodeMag {
			get { return (string.Format("{0:000}", _CodeMag)); }
			set { _CodeMag = Convert.ToInt32(value); }
		}

		/// <summary>
		/// Same padding and parsing rule as CodeMag, for the till code.
		/// </summary>
		public static string CodeCaisse {
			get { return (string.Format("{0:000}", _CodeCaisse)); }
			set { _CodeCaisse = Convert.ToInt32(value); }
		}

		/// <summary>
		/// Filled by readerMag_DatasTraitment with the code text as the database returns it;
		/// BuildListFiles looks codes up with their leading zeros removed.
		/// </summary>
		private Dictionary<string, string> _ListMagasins = new Dictionary<string, string>();// CodeMag / Libellé Mag.
		/// <summary>
		/// Supplier names from the last header load; a header supplier not found here is shown as
		/// "Inconnu".
		/// </summary>
		private List<string> _ListFournisseurs = new List<string>();
		/// <summary>
		/// Entries created by TraitementFichier, consumed from the front by FinDeTraitement.
		/// </summary>
		private List<DonneeFile> _BonsToUpdate = new List<DonneeFile>();
		/// <summary>
		/// Cache from numeric store code to no_magasin, filled by LoadMagasins and never cleared,
		/// so codes loaded for an earlier file stay available.
		/// </summary>
		private Dictionary<int, string> _Codes_Magasin = new Dictionary<int, string>();
		/// <summary>
		/// Per-file answers keyed by header file name; TraitementFichier uses "%nil%" when a file
		/// has none.
		/// </summary>
		private Dictionary<string, string> _Answers = new Dictionary<string, string>();

		/// <summary>
		/// Lock held by BuildListFiles while it enumerates _ListFiles.
		/// </summary>
		readonly object _WorkingOnDataMutex = new object();

		Version _VersOSXP = new Version(5, 1, 2600);
		Version _VersOSVista = new Version(6, 0, 6000);
		private VegaControl.VCheckBox vCheckReliquat;
		private VegaControl.VCheckBox vCheckAutoP;


		/// <summary>
		/// InitializeComponent must run before anything touches the controls; the Closing handler
		/// then offers to delete the local files.
		/// </summary>
		public PolarisSync() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			Closing += PolarisSync_Closing;
			_ListFiles = new WMFiles();
		}

		#region Gestion des évènements de la liste
		/// <summary>
		/// Adds one row to ItemsTrie per header in _ListFiles: date, translated type, label, a
		/// store/supplier description and the header itself. Installed as the grid's ThreadStart in
		/// PolarisSync_Shown.
		/// </summary>
		private void BuildListFiles(ref Listes.BListViewItem IndexDeSelection, Listes.BListViewItemCollection ItemsTrie) {
			lock (_WorkingOnDataMutex) {
				if (_ListFiles != null) {
					foreach (toEntete hdl in _ListFiles) {
						string CodeMag = hdl.Magasin;
						string MagEmetteur = "";
						string magRecepteur = "";
						string SideLibelle = "";

						switch (hdl.Type) {
							case WMTypeFile.Inventaire:
							case WMTypeFile.ChgPrix:
							case WMTypeFile.Vente:
								// Convert.ToInt32 strips leading zeros from the lookup key, so
								// "007" is looked up as "7".
								string cdMag = Convert.ToString(Convert.ToInt32(CodeMag));
								if (_ListMagasins.ContainsKey(cdMag) == false) MagEmetteur = string.Format("Mag. : {0}", cdMag);
								else MagEmetteur = string.Format("Mag. : {0} - {1}", cdMag, _ListMagasins[cdMag]);
								SideLibelle = string.Format("{0}", MagEmetteur);
								break;
							case WMTypeFile.Transfert:
								// A transfer header holds both stores in Magasin: the three
								// characters after 'D' are the sending store and the three after
								// 'C' the receiving one, so "D012C034" gives 12 and 34.
								string magEmetteur = Convert.ToString(Convert.ToInt32(CodeMag.Substring(CodeMag.IndexOf('D') + 1, 3)));
								string magrecepteur = Convert.ToString(Convert.ToInt32(CodeMag.Substring(CodeMag.IndexOf('C') + 1, 3)));
								if (_ListMagasins.ContainsKey(magEmetteur) == false) MagEmetteur = string.Format("{0}", magEmetteur);
								else MagEmetteur = string.Format("{0} - {1}", magEmetteur, _ListMagasins[magEmetteur]);
								if (_ListMagasins.ContainsKey(magrecepteur) == false) magRecepteur = string.Format("{0}", magrecepteur);
								else magRecepteur = string.Format("{0} - {1}", magrecepteur, _ListMagasins[magrecepteur]);

								SideLibelle = string.Format("Mag. Emet. : {0} / Mag. Réc. : {1}", MagEmetteur, magRecepteur);
								break;
							case WMTypeFile.Reception:
							case WMTypeFile.RetourFournisseur:
								string CodeMag2 = Convert.ToString(Convert.ToInt32(CodeMag));
								if (_ListMagasins.ContainsKey(CodeMag2) == false) MagEmetteur = string.Format("{0}", CodeMag2);
								else MagEmetteur = string.Format("{0} - {1}", CodeMag, _ListMagasins[CodeMag2]);
								// With no supplier on the header the supplier part stays empty; a
								// name absent from the last loaded list is shown as "Inconnu".
								if (hdl.Fournisseur != null) {
									if (_ListFournisseurs.Contains(hdl.Fournisseur) == false) magRecepteur = string.Format("Inconnu");
									else magRecepteur = string.Format("{0}", hdl.Fournisseur);
								}
								SideLibelle = string.Format("Mag. : {0} / Fourn. : {1}", MagEmetteur, magRecepteur);
								break;
						}

						Listes.BListViewItem lvi = new Listes.BListViewItem(5);
						lvi.data[0].donnee = hdl.Date;
						lvi.data[1].donnee = EnumDescription.ReturnDescription(hdl.Type);
						lvi.data[2].donnee = hdl.Libelle;
						lvi.data[3].donnee = SideLibelle;
						lvi.data[4].donnee = hdl;
						// The selection and retrieval code reads the header back from Tag, and
						// this line overwrites it only for unusable files.
						lvi.Tag = hdl;

						string FileName = System.IO.Path.GetFileName(hdl.Filename);
						// The last four characters of the file name choose the row state, e.g.
						// "X.SPEX" gives "SPEX".
						string Extension = FileName.Substring(FileName.Length - 4, 4);
						// A .SPEX file is marked unusable: its Tag becomes the translated
						// "NonUtilisable" text, which listeFichiers_SelectedIndexChanged checks to
						// disable recovery.
						if (Extension == "SPEX") {
							for (int i = 0; i < listeFichiers.Columns.Count; i++) {
								lvi.data[i].Apparence = 2;
							}
							lvi.Tag = LoadResources.LoadPack.Translate("NonUtilisable");
						}
						else if (File.Exists(FileName.Replace(".SPE", ".SPD")) == true) {
							for (int i = 0; i < listeFichiers.Columns.Count; i++) {
								lvi.data[i].Apparence = 3;

							}
						}
						else {
							for (int i = 0; i < listeFichiers.Columns.Count; i++) {
								lvi.data[i].Apparence = 0;
							}
						}
						ItemsTrie.Add(lvi);
					}
				}
			}
		}
		#endregion

		#region Fonctions d'inits
		/// <summary>
		/// During a header load a second click only rechecks the device connection.
		/// </summary>
		private void buttonRefresh_Click(object sender, System.EventArgs e) {
			if (_bLoadingHeaders == false) LoadHeaders();
			else _ListFiles.CheckConnection(this);
		}
		#endregion

		#region Boutons d'action
		/// <summary>
		/// Recovery is enabled only when the selection is valid and no selected row carries the
		/// unusable marker; the first such row sets the warning and stops the scan.
		/// </summary>
		private void listeFichiers_SelectedIndexChanged(object sender, System.EventArgs e) {
			if (listeFichiers.SelectValide() == true) {
				labelWarning.Text = "";

				foreach (Listes.BListViewItem lvi in listeFichiers.GetMultiSelect()) {
					if (lvi.Tag as string == LoadResources.LoadPack.Translate("NonUtilisable")) {
						labelWarning.Text = LoadResources.LoadPack.Translate("Ce fichier est en cours d'utilisation sur le portable");
						buttonRecup.Enabled = false;
						break;
					}
					else buttonRecup.Enabled = true;
				}
			}
			else buttonRecup.Enabled = false;
		}

		private void buttonRecup_Click(object sender, System.EventArgs e) {
			RecupererFichiers();
		}

		private void listeFichiers_HeaderClickColumn(object sender, int Index) {
			listeFichiers.GeneListe();
		}

		#endregion Boutons d'action

		/// <summary>
		/// Runs the query on the calling thread. readerMag_DatasTraitment writes magasin.dat and
		/// sets ContextReturnData, which is returned as the file name, or "" so the caller skips
		/// the send.
		/// </summary>
		private string Store_AutoCompletion_Magasin(ProgressTraitment StockTraitment) {
			string SQL1 = "SELECT code_magasin, nom FROM magasin WHERE quarantaine = 0 ORDER BY code_magasin, nom";

			SQLDirectReader readerMag = new SQLDirectReader(SGBDM.ListeConnexions, SQL1);
			readerMag.DatasTraitment += readerMag_DatasTraitment;
			readerMag.Execute(StockTraitment);
			return Convert.ToString(readerMag.ContextReturnData);
		}

		/// <summary>
		/// Writes each store as "code";"libelle" and rebuilds _ListMagasins in the same pass. A
		/// code returned twice makes Dictionary.Add throw; the finally closes the file and lets the
		/// exception through.
		/// </summary>
		void readerMag_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			string fileName = "magasin.dat";
			StreamWriter sw = new StreamWriter(fileName);
			_ListMagasins.Clear();
			try {
				while (SqlDataResult.DataReader.Read()) {
					// CancelCheck between rows lets the progress dialog stop a long read.
					Reader.CancelCheck();
					string Code = SqlDataResult.DataReader.GetString(0);
					string libelle = SqlDataResult.DataReader.GetString(1);
					sw.WriteLine(string.Format("\"{0}\";\"{1}\"", Code, libelle));
					_ListMagasins.Add(Code, libelle);
				}
			}
			finally {
				sw.Close();
			}
			if (sw.ToString().Length > 0) Reader.ContextReturnData = fileName;
			else Reader.ContextReturnData = "";
		}

		/// <summary>
		/// Same pattern as the store list, for distinct supplier names written one per line to
		/// fournisseur.dat.
		/// </summary>
		private string Store_AutoCompletion_Fournisseur(ProgressTraitment StockTraitment) {
			string SQL1 = "SELECT DISTINCT nom FROM fournisseur WHERE quarantaine = 0 ORDER BY nom";

			SQLDirectReader readerMag = new SQLDirectReader(SGBDM.ListeConnexions, SQL1);
			readerMag.DatasTraitment += readerFourn_DatasTraitment;
			readerMag.Execute(StockTraitment);
			return Convert.ToString(readerMag.ContextReturnData);
		}

		void readerFourn_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			string fileName = "fournisseur.dat";
			StreamWriter sw = new StreamWriter(fileName);
			// Cleared before the read so BuildListFiles only sees names from the latest load.
			_ListFournisseurs.Clear();
			try {
				while (SqlDataResult.DataReader.Read()) {
					Reader.CancelCheck();
					string libelle = SqlDataResult.DataReader.GetString(0);
					sw.WriteLine(string.Format("{0}", libelle));
					_ListFournisseurs.Add(libelle);
				}
			}
			finally {
				sw.Close();
			}
			if (sw.ToString().Length > 0) Reader.ContextReturnData = fileName;
			else Reader.ContextReturnData = "";
		}

		/// <summary>
		/// Sellers go only to vendeur.dat; unlike stores and suppliers, nothing is kept in memory.
		/// </summary>
		private string Store_AutoCompletion_Vendeur(ProgressTraitment StockTraitment) {
			string SQL1 = "SELECT code_vendeur, nom FROM vendeur WHERE quarantaine = 0  ORDER BY code_vendeur, nom";

			SQLDirectReader readerMag = new SQLDirectReader(SGBDM.ListeConnexions, SQL1);
			readerMag.DatasTraitment += readerVendeur_DatasTraitment;
			readerMag.Execute(StockTraitment);
			return Convert.ToString(readerMag.ContextReturnData);
		}

		void readerVendeur_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			string fileName = "vendeur.dat";
			StreamWriter sw = new StreamWriter(fileName);
			try {
				while (SqlDataResult.DataReader.Read()) {
					Reader.CancelCheck();
					sw.WriteLine(string.Format("\"{0}\";\"{1}\"", SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1)));
				}
			}
			finally {
				sw.Close();
			}
			if (sw.ToString().Length > 0) Reader.ContextReturnData = fileName;
			else Reader.ContextReturnData = "";
		}

		/// <summary>
		/// Sub-families go as "code_rfs";"libelle" lines to rfs.dat, which is sent to the device
		/// under the same name.
		/// </summary>
		private string Store_AutoCompletion_RFS(ProgressTraitment StockTraitment) {
			string SQL1 = "SELECT code_rfs, libelle FROM sous_famille  WHERE quarantaine = 0 ORDER BY code_rfs, libelle";

			SQLDirectReader readerMag = new SQLDirectReader(SGBDM.ListeConnexions, SQL1);
			readerMag.DatasTraitment += readerRfs_DatasTraitment;
			readerMag.Execute(StockTraitment);
			return Convert.ToString(readerMag.ContextReturnData);
		}

		void readerRfs_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			string fileName = "rfs.dat";
			StreamWriter sw = new StreamWriter(fileName);
			try {
				while (SqlDataResult.DataReader.Read()) {
					Reader.CancelCheck();
					sw.WriteLine(string.Format("\"{0}\";\"{1}\"", SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1)));
				}
			}
			finally {
				sw.Close();
			}
			if (sw.ToString().Length > 0) Reader.ContextReturnData = fileName;
			else Reader.ContextReturnData = "";
		}

		/// <summary>
		/// Barcodes of types 0 and 1 are left-padded to 13 characters by the database's lpad, e.g.
		/// "12345" becomes "0000000012345". They are sorted on that padded text, so text order
		/// follows numeric order.
		/// </summary>
		private string Store_AutoCompletion_CodesBarres(ProgressTraitment StockTraitment) {
			string SQL1 = string.Format("SELECT lpad(code,13,'0') FROM code WHERE type = {0} OR type = {1} ORDER BY lpad(code,13,'0');",
															1, 0);

			SQLDirectReader readerMag = new SQLDirectReader(SGBDM.ListeConnexions, SQL1);
			readerMag.DatasTraitment += readerCodesBarres_DatasTraitment;
			readerMag.Execute(StockTraitment);
			return Convert.ToString(readerMag.ContextReturnData);
		}

		void readerCodesBarres_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			string fileName = "barcodes.dat";
			StreamWriter sw = new StreamWriter(fileName);
			try {
				while (SqlDataResult.DataReader.Read()) {
					Reader.CancelCheck();
					sw.WriteLine(string.Format("{0}", SqlDataResult.DataReader.GetString(0).Trim()));
				}
			}
			finally {
				sw.Close();
			}
			if (sw.ToString().Length > 0) Reader.ContextReturnData = fileName;
			else Reader.ContextReturnData = "";
		}

		//Fonction d'envoi des informations générales
		public void LoadHeaders() {
			// The grid is cleared and disabled first and is re-enabled only by
			// trait_FinTraitmentRecuperationEntetes after a load without error, so the early
			// return when no device is present leaves it empty and disabled.
			listeFichiers.Enabled = false;
			listeFichiers.Items.Clear();

			if (_ListFiles != null) {
				// The three progress steps are connecting, reading the headers, then sending the
				// five reference files.
				Traitment trait = new Traitment();
				trait.Title = LoadPack.Translate("Echange de données avec le portable");
				trait.Stats.AddStep(new ProgressStep(LoadPack.Translate("Connexion au portable"),
													 LoadPack.Translate("Le programme tente de se connecter à votre portable d'inventaire, merci de vérifier qu'il est bien branché..."),
													 false));
				trait.Stats.AddStep(new ProgressStep(LoadPack.Translate("Réception des données du portable"),
													 LoadPack.Translate("Le programme récupère les entêtes des mouvements saisis sur le portable..."),
													 false));
				trait.Stats.AddStep(new ProgressStep(LoadPack.Translate("Envoi de la base d'aide à la saisie"),
													 LoadPack.Translate("Le programme envoi la liste des codes barres, des magasins et des fournisseurs sur le portable afin de vous faciliter la saisie sur ce dernier..."),
													 true));

				WinCEConnecte wince = null;

				wince = _ListFiles.WinCEConnecte;

				// With no device present the method returns before _bLoadingHeaders is set, so
				// Refresh can try again.
				if (wince.IsDevicePresent == false) {
					return;
				}
				// Runs on the Traitment worker. Each reference file is built locally and sent only
				// when its builder returned a name, and the finally disconnects even after a
				// failure or a cancel.
				trait.TraitmentProc += delegate (Traitment Source, ProgressStats Stats) {
					try {
						Stats.ChangeToStep(0, 3);
						Stats.CurrentNbMade += 1;
						wince.Connect(Source);
						// A failed connection ends the run without an error, so the completion
						// handler still enables the grid.
						if (wince.IsConnected == false) return;

						Stats.CurrentNbMade += 1;
						// Fills _ListFiles, which BuildListFiles enumerates once the run has
						// completed.
						_ListFiles.RetrieveHeaders(wince);

						Stats.CurrentNbMade += 1;
						Stats.ChangeToStep(1, 5);
						string tempFile = "";
						// Building magasin.dat also refreshes _ListMagasins for the row labels;
						// the device receives the file as magasins.dat.
						tempFile = Store_AutoCompletion_Magasin(Source);
						if (tempFile != "") _ListFiles.SendToDevice(wince, tempFile, "magasins.dat");

						Stats.CurrentNbMade += 1;
						tempFile = Store_AutoCompletion_Fournisseur(Source);
						if (tempFile != "") _ListFiles.SendToDevice(wince, tempFile, "fournisseurs.dat");

						Stats.CurrentNbMade += 1;
						tempFile = Store_AutoCompletion_Vendeur(Source);
						if (tempFile != "") _ListFiles.SendToDevice(wince, tempFile, "vendeurs.dat");

						Stats.CurrentNbMade += 1;
						tempFile = Store_AutoCompletion_RFS(Source);
						if (tempFile != "") _ListFiles.SendToDevice(wince, tempFile, "rfs.dat");

						Stats.CurrentNbMade += 1;
						tempFile = Store_AutoCompletion_CodesBarres(Source);
						if (tempFile != "") _ListFiles.SendToDevice(wince, tempFile, "barcodes.dat");

						Stats.CurrentNbMade += 1;
					}
					finally { if (wince != null) wince.Disconnect(); }
				};
				// The completion handler clears _bLoadingHeaders, so the flag is set only just
				// before the run starts.
				trait.TraitmentComplete += trait_FinTraitmentRecuperationEntetes;
				this._bLoadingHeaders = true;
				trait.BeginExecute(this);
			}
		}

		/// <summary>
		/// Envoi les demandes de récupération des fichiers sélectionnés
		/// </summary>
		private void RecupererFichiers() {
			if (listeFichiers.SelectValide() == false) return;
			// If any selected file is an inventory or a price change, GetMoreInformations walks
			// the selection before calling GetRecords; otherwise GetRecords runs directly.
			bool CasDeChgPrix = false;
			List<Listes.BListViewItem> lis = listeFichiers.GetMultiSelect();
			foreach (Listes.BListViewItem lvi in lis) {
				toEntete hdl = (toEntete)lvi.Tag;
				if (hdl.Type == WMTypeFile.Inventaire || hdl.Type == WMTypeFile.ChgPrix) {
					CasDeChgPrix = true;
					break;
				}
			}
			if (CasDeChgPrix == true) GetMoreInformations(lis[0], 0);
			else GetRecords();
		}

		/// <summary>
		/// Walks the selection recursively by index, calling itself for item Cpt+1 until Cpt
		/// reaches the last index, then calls GetRecords once; with three selected rows it visits
		/// 0, 1 and 2, then downloads.
		/// </summary>
		private void GetMoreInformations(Listes.BListViewItem item, int Cpt) {
			toEntete hdl = (toEntete)item.Tag;

			if (hdl.Type == WMTypeFile.ChgPrix) {
				List<Listes.BListViewItem> lis = listeFichiers.GetMultiSelect();
				if (Cpt < lis.Count - 1) GetMoreInformations(lis[Cpt + 1], Cpt + 1);
				else GetRecords();
			}
			else {
				List<Listes.BListViewItem> lis = listeFichiers.GetMultiSelect();
				if (Cpt < lis.Count - 1) GetMoreInformations(lis[Cpt + 1], Cpt + 1);
				else GetRecords();
			}
		}

		/// <summary>
		/// Downloads and imports every selected file in one background run over a single device
		/// connection.
		/// </summary>
		private void GetRecords() {
			if ((_ListFiles != null)) {
				// Cloner la liste pour passer les donnés à Traitment
				List<Listes.BListViewItem> lisClonee = (List<Listes.BListViewItem>)AutoObject.StaticClone((object)listeFichiers.GetMultiSelect());
				Traitment trait = new Traitment(LoadPack.Translate("Téléchargement des fichiers"));
				trait.TraitmentProc += delegate (Traitment Source, ProgressStats Stats) {
					int nbLus = 0;
					int total = lisClonee.Count;

					WinCEConnecte wince = null;
					try {
						_ListFiles.Tag = Source;
						wince = _ListFiles.WinCEConnecte;
						wince.Connect(Source);
						if (wince.IsConnected == false) return;
						foreach (Listes.BListViewItem lviC in lisClonee) {
							toEntete hdl = (toEntete)lviC.Tag;
							ArrayList results = new ArrayList();
							// Inventory, price-change and sale files are fetched with the flag
							// set; transfers, receptions and returns are fetched with it cleared.
							// Any other type leaves results empty, so TraitementFichier creates
							// nothing for it.
							switch (hdl.Type) {
								case WMTypeFile.Inventaire:
								case WMTypeFile.ChgPrix:
								case WMTypeFile.Vente:
									results = _ListFiles.RetrieveFile(wince, hdl, true);
									break;
								case WMTypeFile.Transfert:
								case WMTypeFile.Reception:
								case WMTypeFile.RetourFournisseur:
									results = _ListFiles.RetrieveFile(wince, hdl, false);
									break;
							}
							// Each file is imported as soon as it is fetched, so a failure on a
							// later file leaves the earlier imports and their queued entries in
							// place.
							TraitementFichier(Source, hdl, results);
							nbLus++;
						}
					}
					catch (ExceptionTime) {
						ULog.AppLog.Error(new Exception(LoadPack.Translate("TimeOut sur le traitement des fichiers")));
						throw;
					}
					catch (Exception t) {
						ULog.AppLog.Error(new Exception(LoadPack.Translate("Une erreur s'est produite lors du traitement des fichiers"), t));
						throw;
					}
					finally {
						if (wince != null) wince.Disconnect();
					}
				};
				// Only a run without error goes on: with files selected the queued entries are
				// opened through FinDeTraitement; otherwise the headers are reloaded.
				trait.TraitmentComplete += delegate (DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled) {
					if (Error == null) {
						MessageBox.Show(LoadPack.Translate("Traitement terminé!"), LoadPack.Translate("Informations"));
						if (lisClonee.Count > 0) FinDeTraitement(this, EventArgs.Empty);
						else LoadHeaders();
					}
				};
				trait.BeginExecute(this);
			}
		}

		/// <summary>
		/// Opens the queued entries one at a time: the front entry is opened with this method
		/// passed along, then removed at the end, so a call back here finds the next entry at index
		/// 0. If each entry calls back, two entries A and B run like this: the first call opens A
		/// and drops it, the next opens B and drops it, and the one after that finds the queue
		/// empty and offers deletion on the device.
		/// </summary>
		private void FinDeTraitement(Object Sender, EventArgs e) {
			try {
				if (_BonsToUpdate.Count > 0) {
					DonneeFile df = _BonsToUpdate[0];
					Communication.ReceptionDonnee.OpenEntete(df.no_entete, (int)df.WMTypeFile, FindForm(), vCheckReliquat.Checked, vCheckAutoP.Checked, FinDeTraitement, df.Nom);
				}
			}
			catch (Exception t) {
				// An entry that fails to open is logged and is still removed at the end of the
				// method.
				ULog.AppLog.Error(new Exception(LoadPack.Translate("Une erreur s'est produite lors de la mise à jour des bons"), t));
			}
			if (_BonsToUpdate.Count == 0) {// Supression des fichiers .SPE & .SPD sur le mobile
				// Deletes the files of the rows selected at this moment, copied so the worker does
				// not read the control.
				List<Listes.BListViewItem> list = (List<Listes.BListViewItem>)AutoObject.StaticClone((object)listeFichiers.GetMultiSelect());
				// The default button is No, so pressing Enter keeps the files.
				if (MessageBox.Show(FindForm(),
														LoadPack.Translate("Voulez-vous supprimer les informations téléchargées du mobile ?"),
														LoadPack.Translate("Suppression des fichiers codes barres..."),
														MessageBoxButtons.YesNo, MessageBoxIcon.Question,
														MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes) {
					WinCEConnecte wince = null;
					wince = _ListFiles.WinCEConnecte;
					Traitment trait = new Traitment();
					trait.TraitmentProc += delegate (Traitment Source2, ProgressStats Stats) {
						// Once Connect has returned, the finally disconnects whether the deletions
						// succeed or not.
						wince.Connect(Source2);
						try {
							if (wince.IsConnected == false) return;

							foreach (Listes.BListViewItem lviC in list) {
								toEntete hlds = (toEntete)lviC.Tag;
								_ListFiles.DeleteFiles(wince, hlds);
							}
						}
						finally { wince.Disconnect(); }
					};
					trait.TraitmentComplete += trait_FinTraitmentSuppressionSurPortable;
					trait.BeginExecute(this);
				}
			}
			if (_BonsToUpdate.Count > 0) _BonsToUpdate.RemoveAt(0);
		}

		/// <summary>
		/// Keeps only the digits and the right-most comma or point of a price text, turning that
		/// separator into '.'. Scanning from the end pushes characters onto a stack, which
		/// enumerates them back in reading order: "1.234,50" gives "1234.50", "12 €" gives "12",
		/// and an empty string gives "".
		/// </summary>
		private string getprix(string chaine) {
			StringBuilder sb = new StringBuilder();
			int nbPointsVirgules = 0;
			Stack<char> pile = new Stack<char>();
			for (int i = chaine.Length - 1; i >= 0; i--) {
				if (chaine[i] == ',' || chaine[i] == '.') {
					if (nbPointsVirgules == 0) pile.Push('.');
					nbPointsVirgules++;
				}
				else if ((chaine[i] >= '0') && (chaine[i] <= '9')) pile.Push(chaine[i]);
			}
			foreach (char c in pile) {
				sb.Append(c);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The records of one file ("code;quantité", or "code;prix" for a price change) become the barcode entry of
		/// the header's type: the header with the first record, then the other records by blocks of _BlocInstructions.
		/// A sale becomes a stock correction that takes its quantities out of the store. The entry is queued for
		/// FinDeTraitement; the answer given for the file (_Answers: the inventory, or the markdown of sale prices) is
		/// taken when there is one.
		/// </summary>
		private void TraitementFichier(Traitment Source, toEntete hdl, ArrayList results) {
			// "%nil%" stands for no store; for a price change on all stores it stays so and is
			// passed as is to the header.
			string No_Magasin = "%nil%";
			string No_MagasinR = "%nil%";
			if (hdl.Type == WMTypeFile.Transfert) {
				// Same D/C layout as in BuildListFiles; both stores are loaded in one query before
				// their numbers are read.
				string magE = hdl.Magasin.Substring(hdl.Magasin.IndexOf('D') + 1, 3);
				string magR = hdl.Magasin.Substring(hdl.Magasin.IndexOf('C') + 1, 3);
				LoadMagasins(Source, magE + "," + magR);
				No_Magasin = GetMagasin(Convert.ToInt32(magE));
				No_MagasinR = GetMagasin(Convert.ToInt32(magR));
			}
			else if (!(hdl.Type == WMTypeFile.ChgPrix && hdl.AllMags)) {
				LoadMagasins(Source, hdl.Magasin);
				No_Magasin = GetMagasin(Convert.ToInt32(hdl.Magasin));
			}
			string Reponse;
			if (!_Answers.TryGetValue(hdl.Filename, out Reponse)) Reponse = "%nil%";
			string Collection = Parametre.CurrentUser.Params.LocalComportement.CollectionDefaut;
			// Inventory files are sent as ImportInventaire jobs and every other type as
			// ImportCodeBarres.
			DalvaFen.Constantes.JobTypes JobTypes = hdl.Type == WMTypeFile.Inventaire ? DalvaFen.Constantes.JobTypes.ImportInventaire : DalvaFen.Constantes.JobTypes.ImportCodeBarres;
			string No_Ent = "";
			string TableEntete = "";
			Instructions Instrs = new Instructions();
			foreach (object record in results) {
				Source.CancelCheck();
				// A record such as "CODE;3" splits into the code and its quantity or price;
				// records with fewer than two fields or an empty code are skipped.
				string[] champs = Convert.ToString(record).Split(';');
				if (champs.Length < 2 || champs[0].Trim() == "") continue;
				string Code = champs[0].Trim();
				// Entete stays true until WriteEntetes returns a number, so the first kept record
				// carries the header.
				bool Entete = No_Ent == "";
				Instruction Instr = null;
				switch (hdl.Type) {
					case WMTypeFile.Inventaire:
						TableEntete = "entinvbar";
						Instr = Entete ? GestionBase.Add.EntInvBar(hdl.Libelle, Reponse, No_Magasin, hdl.Date, Code, Convert.ToInt32(champs[1])) : GestionBase.Add.InvCode(Code, Convert.ToInt32(champs[1]), No_Ent);
						break;
					case WMTypeFile.ChgPrix:
						TableEntete = "entprixbar";
						// The price text is normalised by getprix and parsed with the invariant
						// culture, e.g. "12,50" becomes 12.50.
						decimal PV = Convert.ToDecimal(getprix(champs[1]), System.Globalization.CultureInfo.InvariantCulture);
						Instr = Entete ? GestionBase.Add.EntPrixBar(hdl.Libelle, Collection, No_Magasin, hdl.Date, hdl.PSoldes ? Reponse : "%nil%", Code, PV, 1) : GestionBase.Add.PrixCode(Code, PV, No_Ent);
						break;
					case WMTypeFile.Vente:
					case WMTypeFile.RetourFournisseur:
						TableEntete = "entmvtbar";
						// A sale quantity is negated, so "3" is written as -3 with OpMvt.AJ; a
						// supplier return keeps 3.
						int Qte = hdl.Type == WMTypeFile.Vente ? -Convert.ToInt32(champs[1]) : Convert.ToInt32(champs[1]);
						Instr = Entete ? GestionBase.Add.EntMvtBar(hdl.Libelle, Collection, No_Magasin, hdl.Date, hdl.Type == WMTypeFile.Vente ? OpMvt.AJ : OpMvt.Retour, Code, Qte) : GestionBase.Add.MvtCode(Code, Qte, No_Ent);
						break;
					case WMTypeFile.Reception:
						TableEntete = "entrecbar";
						Instr = Entete ? GestionBase.Add.EntRecBar(hdl.Libelle, Collection, No_Magasin, hdl.Date, 1.0m, OpRec.Reception, Code, Convert.ToInt32(champs[1]), 0.0m, 0.0m, new List<string>()) : GestionBase.Add.RecCode(Code, Convert.ToInt32(champs[1]), 0.0m, 0.0m, No_Ent);
						break;
					case WMTypeFile.Transfert:
						TableEntete = "enttrabar";
						Instr = Entete ? piu_GestionStock.Metier.Mouvement.MetierMvt.EntTraBar(hdl.Libelle, Collection, hdl.Date, 1.0m, piu_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.TransferLivre, Code, Convert.ToInt32(champs[1]), No_Magasin, No_MagasinR) : piu_GestionStock.Metier.Mouvement.MetierMvt.TraCode(Code, Convert.ToInt32(champs[1]), No_Magasin, No_MagasinR, No_Ent);
						break;
				}
				// The header goes to the replicator alone and first, because every following line
				// instruction needs its internal number.
				if (Entete) No_Ent = WriteEntetes(Source, Instr, TableEntete, JobTypes);
				else Instrs.Add(Instr);
				// Line instructions are flushed every _BlocInstructions items and the rest after
				// the loop; a replicator refusal throws RepException out of the worker.
				if (Instrs.Count >= _BlocInstructions) {
					WriteBarCodes(Source, Instrs, JobTypes);
					Instrs = new Instructions();
				}
			}
			if (Instrs.Count > 0) WriteBarCodes(Source, Instrs, JobTypes);
			// The sale's stock correction is an entmvtbar, opened as the supplier returns are.
			if (No_Ent != "") _BonsToUpdate.Add(new DonneeFile(No_Ent, hdl.Libelle, hdl.Type == WMTypeFile.Vente ? WMTypeFile.RetourFournisseur : hdl.Type));
		}

		#region WriteInstructions
		/// <summary>
		/// Sends one block. Any answer other than Answer_Ok throws RepException, so whenever the
		/// method returns, it returns true.
		/// </summary>
		bool WriteBarCodes(ProgressTraitment Source, Instructions Instrs, DalvaFen.Constantes.JobTypes JobTypes) {
			RepMessage msg = SGBDM.SendToReplicateur(Source, "", Instrs, Constantes.RepPriorities.Default, JobTypes, null, false);
			if (msg.AnswerCode != RepMessage.msgAnswerCode.Answer_Ok) throw new RepException(msg);
			return true;
		}

		/// <summary>
		/// Sends a single header instruction and, on success, reads the NoReturns XML carried in
		/// StrErr to get the internal number created for TableEntete.
		/// </summary>
		string WriteEntetes(ProgressTraitment Source, Instruction Instr, string TableEntete, DalvaFen.Constantes.JobTypes JobTypes) {
			Instructions Instrs = new Instructions();
			Instrs.Add(Instr);
			RepMessage msg = SGBDM.SendToReplicateur(Source, "", Instrs, Constantes.RepPriorities.Default, JobTypes, null, false);
			if (msg.AnswerCode == RepMessage.msgAnswerCode.Answer_Ok) {
				NoReturns noR = SerializableXml<NoReturns>.LoadFromXML(msg.StrErr);
				return noR.ReturnNo_Interne(TableEntete);
			}
			else throw new RepException(msg);
		}
		#endregion

		/// <summary>
		/// Permet de charger les informations des magasins
		/// </summary>
		private void LoadMagasins(ProgressTraitment Source, string Codes_Mag) {
			// Only digits, commas, quotes and spaces are copied into the IN list, so "012,034"
			// passes unchanged and null gives an empty list.
			StringBuilder codes = new StringBuilder();
			foreach (char ch in Codes_Mag ?? "") {
				if (char.IsDigit(ch) || ch == ',' || ch == '\'' || ch == ' ') codes.Append(ch);
			}
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat("SELECT code_magasin, no_magasin FROM magasin WHERE code_magasin IN ({0})", codes.ToString());
			SQLDirectReader myReader = new SQLDirectReader(SGBDM.ListeConnexions, sb.ToString());
			myReader.DatasTraitment += LoadMags_DatasTraitment;
			myReader.Execute(Source);
		}

		/// <summary>
		/// Store codes are converted to int before caching, so "012" and "12" share one key, and a
		/// code read again overwrites its number.
		/// </summary>
		private void LoadMags_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			while (SqlDataResult.DataReader.Read()) {
				Reader.CancelCheck();
				int CodeMag = Convert.ToInt32(SqlDataResult.DataReader.GetString(0));
				_Codes_Magasin[CodeMag] = SqlDataResult.DataReader.GetString(1);
			}
		}
		/// <summary>
		/// Reads a number cached by LoadMagasins; a code that was not loaded throws, and during an
		/// import that exception ends the run through GetRecords' handler.
		/// </summary>
		public string GetMagasin(int CodeMag) {
			if (_Codes_Magasin.ContainsKey(CodeMag)) return _Codes_Magasin[CodeMag];
			else throw new Exception(LoadResources.LoadPack.Translate("Le magasin n'existe pas"));
		}
		#region fonctions diverses
		private void vButtonFermer_Click(object sender, System.EventArgs e) {
			Close();
		}

		private void PolarisSync_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			// Nothing is asked when the grid is empty. Otherwise the user may delete the local
			// .SPE and matching .SPD of every header in _ListFiles, not only the selected ones,
			// looked up in the working directory.
			if (listeFichiers.Items.Count < 1) return;
			if (_ListFiles != null) {
				// Supression des fichiers .SPE & .SPD sur le PC
				if (MessageBox.Show(LoadPack.Translate("Voulez-vous supprimer les fichiers téléchargés sur le PC ?"),
									LoadPack.Translate("Suppression des fichiers codes barres..."),
									MessageBoxButtons.YesNo, MessageBoxIcon.Question,
									MessageBoxDefaultButton.Button2) == DialogResult.Yes) {
					foreach (toEntete hdlN in _ListFiles) {
						string file = Path.GetFileName(hdlN.Filename);
						if (File.Exists(file) == true) {
							File.Delete(file);
							File.Delete(file.Replace(".SPE", ".SPD"));
						}
					}
				}
			}
		}

		private void listeFichiers_DoubleClick_1(object sender, System.EventArgs e) {
			// A double-click follows the same rule as the button, so a selection that contains an
			// unusable file is ignored.
			if (buttonRecup.Enabled == true) RecupererFichiers();
		}
		#endregion

		/// <summary>
		/// A successful header load enables and rebuilds the grid, while an error leaves it empty;
		/// both outcomes clear _bLoadingHeaders so Refresh can start a new load.
		/// </summary>
		void trait_FinTraitmentRecuperationEntetes(Traitment Source, Exception Error, ref bool ExceptionHandled) {
			if (Error == null) {
				listeFichiers.Enabled = true;
				listeFichiers.GeneListe();
			}
			else listeFichiers.Items.Clear();
			_bLoadingHeaders = false;
			Invalidate(true);
		}

		void trait_FinTraitmentSuppressionSurPortable(Traitment Source2, Exception Error2, ref bool ExceptionHandled2) {
			// After a successful deletion on the device the headers are reloaded, so the grid
			// shows what the device still holds.
			if (Error2 == null) {
				MessageBox.Show(FindForm(), LoadPack.Translate("Fichiers supprimés"));
				LoadHeaders();
			}
			else MessageBox.Show(FindForm(), string.Format("Err. suppression SPD & SPE sur le mobile : {0}", Error2));
		}

		/// <summary>
		/// Restores the two options from the user settings, checked by default;
		/// PolarisSync_AvantSauvegardXml writes them back.
		/// </summary>
		private void PolarisSync_ApresLectureXml(object sender, EventArgs e) {
			vCheckReliquat.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("SaisieCodeBarres", "Reliquat", true);
			vCheckAutoP.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam("SaisieCodeBarres", "AutoPrint", true);
		}

		private void PolarisSync_AvantSauvegardXml(object sender, EventArgs e) {
			Parametre.CurrentUser.ConfortParams.SetParam("SaisieCodeBarres", "Reliquat", vCheckReliquat.Checked);
			Parametre.CurrentUser.ConfortParams.SetParam("SaisieCodeBarres", "AutoPrint", vCheckAutoP.Checked);
		}

		private void PolarisSync_Shown(object sender, EventArgs e) {
			// Without the licence option the form shows a message and is killed before any device
			// access.
			if (LienSGBDM.SGBDM.Replicateur.CurrentLicence.HaveOption(IOLicenceOptions.SaisieCodeBarr) == false) {
				MessageBox.Show(FindForm(), LoadResources.LoadPack.Translate("Ce module est disponible sur option, si vous souhaitez utiliser ce module contactez votre revendeur."), LoadResources.LoadPack.Translate("Option indisponible"));
				base.Kill();
				return;
			}

			// Automatic printing can be chosen only when the ticket port is configured.
			if (ParamIDirect.OptionIDirect.PortTicket.IsParametrage == true) vCheckAutoP.Enabled = true;
			else vCheckAutoP.Enabled = false;

			listeFichiers.ThreadStart = this.BuildListFiles;

			// Local .SPE files created more than 400 days ago are deleted together with their .SPD
			// before the connection check.
			foreach (string file in Directory.GetFiles(".", "*.SPE")) {
				if ((DateTime.Now - File.GetCreationTime(file)).TotalDays > 400) {
					File.Delete(file);
					File.Delete(file.Replace(".SPE", ".SPD"));
				}
			}
			// The grid stays disabled until a header load completes without error.
			listeFichiers.Enabled = false;
			_ListFiles.CheckConnection(this);
		}

		#region Code généré par le Concepteur de composants

		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing) {
			// Designer components are disposed only on an explicit dispose, before the base form
			// releases its own resources.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
			this.bColumnHeader3 = new Listes.BColumnHeader();
			this.listeFichiers = new Listes.ListeAvecBouton();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.bColumnHeader2 = new Listes.BColumnHeader();
			this.bColumnHeader4 = new Listes.BColumnHeader();
			this.bStyle1 = new Listes.BStyle();
			this.bStyle2 = new Listes.BStyle();
			this.buttonRecup = new VegaControl.VButton();
			this.labelWarning = new VegaControl.VLabel();
			this.buttonRefresh = new VegaControl.VButton();
			this.labelLegend = new VegaControl.VLabel();
			this.panel1 = new System.Windows.Forms.Panel();
			this.pictureBox1 = new VegaControl.VPictureBox();
			this.labelDesc = new VegaControl.VLabel();
			this.vCheckReliquat = new VegaControl.VCheckBox();
			this.vCheckAutoP = new VegaControl.VCheckBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// bColumnHeader3
			// 
			this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader3.IconPackImg = null;
			this.bColumnHeader3.ImageIndex = 0;
			this.bColumnHeader3.ListView = this.listeFichiers;
			this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader3.Text = "Libellé";
			this.bColumnHeader3.Width = 200;
			// 
			// listeFichiers
			// 
			this.listeFichiers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listeFichiers.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.listeFichiers.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.listeFichiers.BClone = null;
			this.listeFichiers.BCreer = null;
			this.listeFichiers.BModifier = null;
			this.listeFichiers.BSelect = null;
			this.listeFichiers.BSupprimer = null;
			this.listeFichiers.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.listeFichiers.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.listeFichiers.ColorGrille = System.Drawing.Color.LightGray;
			this.listeFichiers.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(238)))), ((int)(((byte)(249)))));
			this.listeFichiers.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.listeFichiers.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(208)))), ((int)(((byte)(246)))));
			this.listeFichiers.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.listeFichiers.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bColumnHeader2,
            this.bColumnHeader3,
            this.bColumnHeader4});
			this.listeFichiers.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.listeFichiers.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.listeFichiers.Location = new System.Drawing.Point(8, 66);
			this.listeFichiers.Metro = false;
			this.listeFichiers.MultiSelect = true;
			this.listeFichiers.Name = "listeFichiers";
			this.listeFichiers.SelectNiveauTree = 0;
			this.listeFichiers.Size = new System.Drawing.Size(767, 276);
			this.listeFichiers.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2});
			this.listeFichiers.TabIndex = 9;
			this.listeFichiers.TailleHeader = _BlocInstructions;
			this.listeFichiers.Tailleligne = 18;
			this.listeFichiers.TailleSupHeader = _BlocInstructions;
			this.listeFichiers.Text = "listeFichiers";
			this.vToolTip.SetToolTip(this.listeFichiers, "");
			this.listeFichiers.TreeColumn = null;
			this.listeFichiers.TypeFormSaisie = "";
			this.listeFichiers.HeaderClickColumn += new Listes.BListView.PHeaderClickColumn(this.listeFichiers_HeaderClickColumn);
			this.listeFichiers.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.listeFichiers_SelectedIndexChanged);
			this.listeFichiers.DoubleClick += new System.EventHandler(this.listeFichiers_DoubleClick_1);
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.FormatChamp = DalvaFen.ColumnCasing.LOWER_CASE;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.ImageIndex = 1;
			this.bColumnHeader1.ListView = this.listeFichiers;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader1.Text = "Date";
			this.bColumnHeader1.Width = 90;
			// 
			// bColumnHeader2
			// 
			this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader2.IconPackImg = null;
			this.bColumnHeader2.ListView = this.listeFichiers;
			this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader2.Text = "Type";
			this.bColumnHeader2.Width = 110;
			// 
			// bColumnHeader4
			// 
			this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader4.IconPackImg = null;
			this.bColumnHeader4.ListView = this.listeFichiers;
			this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColumnHeader4.Text = "Informations";
			this.bColumnHeader4.Width = 230;
			// 
			// bStyle1
			// 
			this.bStyle1.BackColor = System.Drawing.Color.White;
			this.bStyle1.CadreColor = System.Drawing.Color.Black;
			this.bStyle1.EcritureStyleDefaut = false;
			this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle1.ForeColor = System.Drawing.Color.Firebrick;
			this.bStyle1.IconPackImg = null;
			this.bStyle1.IconSize = 32;
			this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle2
			// 
			this.bStyle2.BackColor = System.Drawing.Color.White;
			this.bStyle2.CadreColor = System.Drawing.Color.Black;
			this.bStyle2.EcritureStyleDefaut = false;
			this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle2.ForeColor = System.Drawing.Color.RoyalBlue;
			this.bStyle2.IconPackImg = null;
			this.bStyle2.IconSize = 32;
			this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// buttonRecup
			// 
			this.buttonRecup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonRecup.Enabled = false;
			this.buttonRecup.IconSize = 32;
			this.buttonRecup.ImageFromIconPack = null;
			this.buttonRecup.Location = new System.Drawing.Point(700, 37);
			this.buttonRecup.MultiLineLabel = true;
			this.buttonRecup.Name = "buttonRecup";
			this.buttonRecup.Size = new System.Drawing.Size(75, 23);
			this.buttonRecup.TabIndex = 2;
			this.buttonRecup.Text = "Ré&cupérer";
			this.vToolTip.SetToolTip(this.buttonRecup, "");
			this.buttonRecup.Click += new System.EventHandler(this.buttonRecup_Click);
			// 
			// labelWarning
			// 
			this.labelWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelWarning.BackColor = System.Drawing.SystemColors.Control;
			this.labelWarning.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelWarning.Location = new System.Drawing.Point(70, 37);
			this.labelWarning.Name = "labelWarning";
			this.labelWarning.Size = new System.Drawing.Size(624, 23);
			this.labelWarning.TabIndex = 3;
			this.vToolTip.SetToolTip(this.labelWarning, "");
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonRefresh.IconSize = 32;
			this.buttonRefresh.ImageFromIconPack = null;
			this.buttonRefresh.Location = new System.Drawing.Point(700, 8);
			this.buttonRefresh.MultiLineLabel = true;
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.Size = new System.Drawing.Size(75, 23);
			this.buttonRefresh.TabIndex = 4;
			this.buttonRefresh.Text = "&Rafraîchir";
			this.vToolTip.SetToolTip(this.buttonRefresh, "");
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// labelLegend
			// 
			this.labelLegend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.labelLegend.BackColor = System.Drawing.SystemColors.Control;
			this.labelLegend.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelLegend.Location = new System.Drawing.Point(28, 349);
			this.labelLegend.Name = "labelLegend";
			this.labelLegend.Size = new System.Drawing.Size(200, 15);
			this.labelLegend.TabIndex = 6;
			this.labelLegend.Text = "En bleu, les fichiers déjà téléchargés.";
			this.labelLegend.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.labelLegend, "");
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Location = new System.Drawing.Point(8, 348);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(16, 16);
			this.panel1.TabIndex = 7;
			this.vToolTip.SetToolTip(this.panel1, "");
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.pictureBox1.ImageFromIconPack = "memor_ico";
			this.pictureBox1.Location = new System.Drawing.Point(8, 8);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(52, 52);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 5;
			this.pictureBox1.TabStop = false;
			this.vToolTip.SetToolTip(this.pictureBox1, "");
			// 
			// labelDesc
			// 
			this.labelDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
			this.labelDesc.BackColor = System.Drawing.SystemColors.Control;
			this.labelDesc.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelDesc.Location = new System.Drawing.Point(70, 8);
			this.labelDesc.Name = "labelDesc";
			this.labelDesc.Size = new System.Drawing.Size(624, 29);
			this.labelDesc.TabIndex = 10;
			this.labelDesc.Text = "Cet utilitaire vous permet de rapatrier vos fichiers saisis sur le portable. Au b" +
    "esoin, posez votre portable sur son socle et cliquez sur \"Rafraichir\" pour choi" +
    "sir les fichiers à récupérer. ";
			this.vToolTip.SetToolTip(this.labelDesc, "");
			// 
			// vCheckReliquat
			// 
			this.vCheckReliquat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vCheckReliquat.AutoSize = true;
			this.vCheckReliquat.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckReliquat.Checked = true;
			this.vCheckReliquat.CheckState = System.Windows.Forms.CheckState.Checked;
			this.vCheckReliquat.ImageFromIconPack = null;
			this.vCheckReliquat.Location = new System.Drawing.Point(246, 349);
			this.vCheckReliquat.Name = "vCheckReliquat";
			this.vCheckReliquat.Size = new System.Drawing.Size(246, 17);
			this.vCheckReliquat.TabIndex = 11;
			this.vCheckReliquat.TabStop = false;
			this.vCheckReliquat.Text = "Conserver les reliquats (Contrôle des transferts)";
			this.vToolTip.SetToolTip(this.vCheckReliquat, "Conserver les reliquats  des contrôles de réceptions de marchandises par transfert" +
        "");
			this.vCheckReliquat.UseVisualStyleBackColor = true;
			// 
			// vCheckAutoP
			// 
			this.vCheckAutoP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vCheckAutoP.AutoSize = true;
			this.vCheckAutoP.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckAutoP.Checked = true;
			this.vCheckAutoP.CheckState = System.Windows.Forms.CheckState.Checked;
			this.vCheckAutoP.ImageFromIconPack = null;
			this.vCheckAutoP.Location = new System.Drawing.Point(527, 349);
			this.vCheckAutoP.Name = "vCheckAutoP";
			this.vCheckAutoP.Size = new System.Drawing.Size(222, 17);
			this.vCheckAutoP.TabIndex = 12;
			this.vCheckAutoP.TabStop = false;
			this.vCheckAutoP.Text = "Impression ticket automatique de transfert";
			this.vToolTip.SetToolTip(this.vCheckAutoP, "");
			this.vCheckAutoP.UseVisualStyleBackColor = true;
			// 
			// PolarisSync
			// 
			this.ClientSize = new System.Drawing.Size(784, 370);
			this.Controls.Add(this.vCheckAutoP);
			this.Controls.Add(this.vCheckReliquat);
			this.Controls.Add(this.labelDesc);
			this.Controls.Add(this.listeFichiers);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.labelLegend);
			this.Controls.Add(this.buttonRecup);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.buttonRefresh);
			this.Controls.Add(this.labelWarning);
			this.MinimumSize = new System.Drawing.Size(800, 380);
			this.Name = "PolarisSync";
			this.Text = "Synchronisation ScanMobile";
			this.vToolTip.SetToolTip(this, "");
			this.ApresLectureXml += new System.EventHandler(this.PolarisSync_ApresLectureXml);
			this.AvantSauvegardXml += new System.EventHandler(this.PolarisSync_AvantSauvegardXml);
			this.Shown += new System.EventHandler(this.PolarisSync_Shown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
