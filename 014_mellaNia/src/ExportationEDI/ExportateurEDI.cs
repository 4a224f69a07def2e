/*
 * Exports EDIFACT interchanges built from database rows. The constructor sets the reference date
 * `_Date` and keeps only the active stores and brands. `Export` then runs the subclass's `Query`
 * through `RechercheInformation` and builds a first interchange with `InitEDI`, whose `EvUNB`
 * event lets the subclass add groups. It passes the rows to the subclass's `Enregistrement` and
 * writes each filled interchange to an ASCII temp file. The path of each file that holds message
 * segments is added to `listeTmpFilename`, and at the same index its final name from `NameFile` is
 * added to `listeFile`. Every control reference comes from `CalCulNoEdi`, which asks the
 * replicator for a new number.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RepGestionSQL;
using RepGestionBase.Replication;
using RepGestionBase;
using mellaNia.EDI.Block;
using mellaNia.TacheCron;
using RepGestionSQL.TemplateTools;
using System.IO;
using NetworkLayer.Comm;
using TemplateObjet;
using TemplateObjet.API;

namespace mellaNia.ExportationEDI
{
	internal abstract class ExportateurEDI
	{
		/// <summary>
		/// Carries the interchange that `InitEDI` has just built to `EvUNB` subscribers, so they
		/// can attach groups to it before any record is added.
		/// </summary>
		public class UNBEventArgs : EventArgs
		{
			public UNB UNB;
			public UNBEventArgs(UNB UNB)
			{
				this.UNB = UNB;
			}
		}

		public abstract string NameFile(params object[] infos);
		/// <summary>
		/// Receives the first interchange and the list holding it. It may add more interchanges to
		/// the list, and `Export` writes each one whose `Cpt` is nonzero.
		/// </summary>
		protected abstract void Enregistrement(ProgressTraitment Traitment, UNB UNB, List<UNB> UNBs, List<object[]> ListDonnee);
		/// <summary>
		/// The SQL run by `RechercheInformation`. Each result row reaches `Enregistrement` as one
		/// `object[]`, in query order.
		/// </summary>
		protected abstract string Query();
		protected event EventHandler<UNBEventArgs> EvUNB;

		protected ParamExportEdi _ParamExportEdi;
		protected DateTime _Date = DateTime.UtcNow;
		protected DateTime? _DateTache;
		protected List<string> _Magasin = new List<string>();
		protected List<string> _Marque = new List<string>();

		protected Dictionary<String, CronArgsExportEDI.DonneParMagasin> _DMagasin = new Dictionary<String, CronArgsExportEDI.DonneParMagasin>();
		protected Dictionary<String, CronArgsExportEDI.DonneParMarque> _DMarque = new Dictionary<String, CronArgsExportEDI.DonneParMarque>();


		public bool RetourAlaLigne = true;

		public ExportateurEDI(ParamExportEdi ParamExportEdi, DateTime? DateTache)
		{
			this._ParamExportEdi = ParamExportEdi;
			this._DateTache = DateTache;

			// A missing task date falls back to a fixed early date, so `_DateTache` always has a
			// value below.
			if (!_DateTache.HasValue)
			{
				_DateTache = new DateTime(1900, 1, 1);
			}

			// In OneInsert mode, a `<date>` placeholder (in any letter case) means "use the task
			// date", converted to UTC. Any other text is parsed, and if parsing throws, the
			// current UTC time is used.
			if (_ParamExportEdi.CronArgsExportEDI.OneInsert)
			{
				if (ParamExportEdi.CronArgsExportEDI.Date.ToLower().IndexOf("<date>") >= 0)
				{
					_Date = _DateTache?.ToUniversalTime() ?? default;
				}
				else
				{
					string sDate = ParamExportEdi.CronArgsExportEDI.Date.ToLower();

					try
					{
						_Date = FormatDate.GetDate(sDate).ToUniversalTime();
					}
					catch
					{
						_Date = DateTime.UtcNow;
					}
				}
			}
			else
			{
				// Otherwise the placeholder is replaced by today's date in the current culture's
				// short format and parsed back. In this branch the result, or the fallback, stays
				// in local time.
				string sDate = ParamExportEdi.CronArgsExportEDI.Date.ToLower().Replace("<date>", DateTime.Now.ToString("d"));

				try
				{
					_Date = FormatDate.GetDate(sDate);
				}
				catch
				{
					_Date = DateTime.Now;
				}
			}

			// Only active stores and brands are kept. The lists later feed the query's IN filters,
			// and the dictionaries serve lookups by number. `Dictionary.Add` throws if two active
			// entries share a number.
			foreach (CronArgsExportEDI.DonneParMagasin DonneParMagasin in _ParamExportEdi.CronArgsExportEDI.Magasins)
			{
				if (DonneParMagasin.Actif)
				{
					_Magasin.Add(DonneParMagasin.No_Magasin);
					_DMagasin.Add(DonneParMagasin.No_Magasin, DonneParMagasin);
				}
			}

			foreach (CronArgsExportEDI.DonneParMarque DonneParMarque in _ParamExportEdi.CronArgsExportEDI.Marques)
			{
				if (DonneParMarque.Actif)
				{
					_Marque.Add(DonneParMarque.No_Marque);
					_DMarque.Add(DonneParMarque.No_Marque, DonneParMarque);
				}
			}
		}

		/// <summary>
		/// Builds the interchange header: syntax UNOA version 3, sender and recipient from the cron
		/// arguments, and preparation date and time taken from `_Date`.
		/// </summary>
		public UNB InitEDI()
		{
			UNB UNB = new UNB(new UNA());
			UNB.IdentifiantDeSyntaxe = "UNOA";
			UNB.NumeroDeLaVersion = "3";
			UNB.S002.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
			UNB.S002.QualifiantDuCodeIdentificationEmetteur = "14";	// CodeDUN
			UNB.S003.IdentificationDuDestinataire = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
			UNB.S003.QualifiantDuCodeIdentificationDestinataire = "14"; // CodeDUN
			UNB.S004.DateDePreparation = String.Format("{0:yyMMdd}", _Date);
			UNB.S004.HeureDePreparation = String.Format("{0:HHmm}", _Date);
			// Each call consumes a fresh number from the replicator.
			UNB.ReferenceDeControleDeLInterchange = CalCulNoEdi();
			// Raised last, so subscribers see a complete header and the reference already set.
			EvUNB?.Invoke(this, new UNBEventArgs(UNB));

			return UNB;
		}

		public void Export(ContexteReplicateur ContexteReplicateur, List<string> listeTmpFilename, List<string> listeFile)
		{
			List<object[]> listDonnee = RechercheInformation();
			List<UNB> unbs = new List<UNB>();
			UNB _UNB = InitEDI();
			unbs.Add(_UNB);

			Enregistrement(_ParamExportEdi.CronTraitment, _UNB, unbs, listDonnee);

			foreach (UNB UNB in unbs)
			{
				// An interchange whose counter stayed at zero gets no file at all.
				if (UNB.Cpt != 0)
				{
					int Nb = 0;

					string TmpFileName = ((VNWDaemon)ContexteReplicateur.Daemon).GetNewTmpFilename();

					StreamWriter File = new StreamWriter(TmpFileName, false, Encoding.ASCII);
					try
					{
						_Writer(File, UNB.UNA.WriteEDI());
						_Writer(File, UNB.WriteEDI());

						foreach (UNG UNG in UNB.UNGs)
						{
							// The UNG envelope is written only when an interchange holds more than
							// one group.
							if (UNB.UNGs.Count > 1)
							{
								_Writer(File, UNG.WriteEDI());
							}

							foreach (UNH UNH in UNG.UNHs)
							{
								_Writer(File, UNH.WriteEDI());
								_WriterMessageEDI(File, UNH.WriteEDIs);

								// Counts only the direct segments of each message, not their
								// nested children.
								Nb += UNH.WriteEDIs.Count;

								_Writer(File, UNH.FinUN());
							}

							if (UNB.UNGs.Count > 1)
							{
								_Writer(File, UNG.FinUN());
							}
						}

						_Writer(File, UNB.FinUN());
					}
					finally
					{
						File.Close();
					}
					// A temp file with no message segments has still been written, but it is not
					// returned.
					if (Nb > 0)
					{
						listeTmpFilename.Add(TmpFileName);
						listeFile.Add(NameFile(UNB.infos.ToArray()));
					}
				}
			}
		}

		/// <summary>
		/// Null segments are skipped. `RetourAlaLigne` chooses between one segment per line and one
		/// continuous stream.
		/// </summary>
		private void _Writer(StreamWriter File, string Ligne)
		{
			if (Ligne != null)
			{
				if (RetourAlaLigne)
				{
					File.WriteLine(Ligne);
				}
				else
				{
					File.Write(Ligne);
				}
			}
		}

		/// <summary>
		/// Writes depth-first: each segment is followed immediately by its own nested segments.
		/// </summary>
		private void _WriterMessageEDI(StreamWriter File, ListUNA<IWriteEDIs> List)
		{
			foreach (IWriteEDIs WriteEDIs in List)
			{
				_Writer(File, WriteEDIs.WriteEDI());
				_WriterMessageEDI(File, WriteEDIs.WriteEDIs);
			}
		}

		public List<object[]> RechercheInformation()
		{
			List<object[]> listDonnee = new List<object[]>();
			SQLDirectReader SqlDirectReader = new SQLDirectReader(_ParamExportEdi.SqlConnection, Query());

			SqlDirectReader.DatasTraitment +=
				new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
				{
					while (SqlDataResult.DataReader.Read())
					{
						// Checked on every row, so a cancellation of the task stops the read
						// partway.
						Reader.CancelCheck();
						// 0 : code upc
						// 1 : Code modele
						// 2 : Quantité en stock

						object[] Infos = new object[SqlDataResult.DataReader.FieldCount];
						SqlDataResult.DataReader.GetValues(Infos);

						listDonnee.Add(Infos);
					}
				}
				);
			SqlDirectReader.Execute(_ParamExportEdi.CronTraitment);

			return listDonnee;
		}

		/// <summary>
		/// Inserts into `refedi` through the replicator and returns the internal number it
		/// assigned. Interchanges, groups and messages each call this, so every one gets its own
		/// reference.
		/// </summary>
		protected string CalCulNoEdi()
		{
			InstructionInsert instructionInsert = new InstructionInsert("refedi");
			return _ParamExportEdi.IEReplicateur.SendToReplicateur(_ParamExportEdi.CronTraitment, instructionInsert).ReturnNo_Interne("refedi");
		}
	}
}
