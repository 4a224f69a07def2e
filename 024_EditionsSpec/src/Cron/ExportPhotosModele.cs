/*
 * Exports the photos attached to model criteria as resized JPEG temp files and sends them in one
 * call to SendFiles, each under a name built from a template. The count and row queries share the
 * same joins and WHERE clause, so progress totals match the rows read. The callback writes each
 * encoded photo to a temp file and records its path and target name in two parallel lists; load,
 * resize and encode failures become warnings. After reading, Run logs the audit entry, builds the
 * HTML mail body, sends the files, then reports the Stats tallies.
 */
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using TemplateObjet;
using NetworkLayer.Comm;
using NetworkLayer.Files;
using NetworkLayer.Interfaces;
using System.IO;
using TemplateObjet.Exceptions;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Linq;
using NetworkLayer.Utilitaires;

using ChampReport;
using VReport.Renderer;
using VReport.Constantes;
using VReport.Formaters;

using Filters;
using LoadResources;

namespace EditionsSpec.Cron
{
	public class ExportPhotosModele : norroZo.Utilitaire.CronTacheWithArgs<ExportPhotosModeleCronArgs>
	{
		protected override void Run(ContexteReplicateur ctx, norroZo.Utilitaire.CronTache.CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;
			OutArgs.Message = "";
			try
			{
				// Only criteria with a photo sequence and a sequence index are kept. The LEFT
				// JOINs leave missing model or level rows as NULL, and the reads below handle NULL
				// for the four labels.
				string sql = "SELECT count(c.no_critmod) FROM critmod AS c " +
					"LEFT JOIN listesequencephoto AS ls ON(c.no_sequencephoto = ls.no_sequencephoto) " +
					"LEFT JOIN photo AS p ON(ls.no_photo = p.no_photo) " +
					"LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) " +
					"LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) " +
					"LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) " +
					"LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) " +
					"LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) " +
					"WHERE c.no_sequencephoto IS NOT NULL AND ls.index IS NOT NULL";
				// The callback reads columns by position: 0 is the photo id, 2 the model code, 3
				// to 6 the four level labels, 7 the index and 8 the criterion id. Column 1 is not
				// read.
				string sqlC = "SELECT p.no_photo, p.data, m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, ls.index, c.no_critmod FROM critmod AS c " +
					"LEFT JOIN listesequencephoto AS ls ON(c.no_sequencephoto = ls.no_sequencephoto) " +
					"LEFT JOIN photo AS p ON(ls.no_photo = p.no_photo) " +
					"LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) " +
					"LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) " +
					"LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) " +
					"LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) " +
					"LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) " +
					"WHERE c.no_sequencephoto IS NOT NULL AND ls.index IS NOT NULL";
				UserFilterComponent mFiche = ctx.CreateFilter("");
				mFiche.FilterQuery(sqlC);
				mFiche.XMLFilter = _Configuration.Filters;
				if (mFiche.SQLFilter != "")
				{
					// Uses AND rather than WHERE because both queries already end in a WHERE
					// clause.
					sqlC += " AND " + mFiche.SQLFilter;
					sql += " AND " + mFiche.SQLFilter;
				}

				Stats my_stats = new Stats();
				my_stats.iStats = ctx.ProgressTraitment.Stats;

				SQLDirectReader mReader = new RepGestionSQL.SQLDirectReader(ctx.Pool, sql);
				mReader.DatasTraitment += RepGestionSQL.SQLDirectReader.ReadScalarDataTraitment;
				mReader.Execute(ctx.ProgressTraitment);
				// A count of zero is raised to 1 below, so ChangeToStep is never given a zero
				// total.
				int nbrows = Convert.ToInt32(mReader.ContextReturnData);
				if (nbrows == 0)
					nbrows = 1;

				my_stats.iStats.ChangeToStep(0, nbrows);
				// The two lists are kept aligned: entry i of listeTmpFilename is the temp file
				// sent under the name listeFile[i], and both are appended together.
				List<string> listeTmpFilename = new List<string>();
				List<string> listeFile = new List<string>();

				SQLDirectReader mReaderC = new RepGestionSQL.SQLDirectReader(ctx.Pool, sqlC);
				mReaderC.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				{
					while (SqlDataResult.DataReader.Read())
					{
						Reader.CancelCheck();
						string no_photo = SqlDataResult.DataReader.GetString(0);
						// These reads sit before the per-photo try, so an exception from them
						// leaves the callback and fails the whole run. Slashes and backslashes
						// become underscores so no part adds a path separator; for example,
						// "AB/12" gives "AB_12".
						string modele = SqlDataResult.DataReader.GetString(2).Trim().Replace('\\', '_').Replace('/', '_');
						string taille = SqlDataResult.DataReader.IsDBNull(3) ? "" : SqlDataResult.DataReader.GetString(3).Trim().Replace('\\', '_').Replace('/', '_');
						string couleur = SqlDataResult.DataReader.IsDBNull(4) ? "" : SqlDataResult.DataReader.GetString(4).Trim().Replace('\\', '_').Replace('/', '_');
						string ndp = SqlDataResult.DataReader.IsDBNull(5) ? "" : SqlDataResult.DataReader.GetString(5).Trim().Replace('\\', '_').Replace('/', '_');
						string texture = SqlDataResult.DataReader.IsDBNull(6) ? "" : SqlDataResult.DataReader.GetString(6).Trim().Replace('\\', '_').Replace('/', '_');
						string ordre = SqlDataResult.DataReader.GetString(7).Trim();
						string critmod = SqlDataResult.DataReader.GetString(8);
						
						Exception subex = null;
						try
						{
							Image img = norroZo.Utilitaire.MetierSequencePhoto.GetPhotoImage(ctx, no_photo, PhotoSize.Big);
							if (img == null)
								throw new Exception(LoadPack.StringFormat("Photo n°{0} non définie ou vide !", no_photo));
							try
							{
								Image decodI =
									LoadPack.RetailImg(img, _Configuration.Width, _Configuration.Height, _Configuration.Strict, StringSQL.FromHTMLColorCode(_Configuration.HTMLColor));
								
								//Construction du nom complet
								//"<Modele>-<Taille>-<Ordre>
								string filename = ctx.Daemon.GetNewTmpFilename();
								// The JPEG goes to a daemon temp file, and this template name is
								// used only as the name of the sent file. The template is
								// lowercased before substitution, so placeholders match in any
								// case, but its literal text also ends up lowercase. For example,
								// the default "<Modele>-<Niveau2>-<Ordre>" with model AB_12,
								// level-2 label Rouge and index 1 gives "AB_12-Rouge-1.jpg".
								string KnowFilename = _Configuration.Filename.ToLower().Replace("<modele>", modele).Replace("<niveau1>", taille).Replace("<niveau2>", couleur).Replace("<niveau3>", ndp).Replace("<niveau4>", texture).
									Replace("<niveau1>", taille).Replace("<ordre>", ordre).Replace("<photo>", no_photo).Replace("<critmod>", critmod) + ".jpg";
								// Both lists grow only after a successful encode, so a photo that
								// fails here is left out of the sent files.
								Stream istr = File.Create(filename);
								try
								{
									LoadPack.HiResSaveImg(decodI, img.RawFormat, istr, System.Drawing.Imaging.ImageFormat.Jpeg);
									my_stats.NbPhotos++;
									my_stats.TotalSize += (istr.Length);
									listeTmpFilename.Add(filename);
									listeFile.Add(KnowFilename);
								}
								catch (Exception e)
								{
									my_stats.Warnings.Add(LoadPack.StringFormat("Erreur à l'extraction de la photo n°{0} : {1}", no_photo, e.Message));
								}
								finally
								{
									istr.Close();
								}
							}
							catch (Exception e2)
							{
								my_stats.Warnings.Add(LoadPack.StringFormat("Erreur au retaillage de la photo n°{0} : {1}", no_photo, e2.Message));
							}
						}
						catch (Exception e3)
						{
							my_stats.Warnings.Add(LoadPack.StringFormat("Erreur au décodage de la photo n°{0} : {1}", no_photo, e3.Message));
						}
						if (subex != null)
							throw subex;

						// Every row that does not throw advances progress, including rows that
						// produced warnings.
						my_stats.iStats.CurrentNbMade++;
					}
				};
				NetworkLayer.Utilitaires.VNWChrono timeS = new NetworkLayer.Utilitaires.VNWChrono();
				timeS.Start();
				mReaderC.Execute(ctx.ProgressTraitment);

				// The audit entry is written before the files are sent.
				ctx.Logs.NF525.Audit110_ExportationDonnees(String.Format("Exportation des photos"));

				System.Text.StringBuilder inducedmessage = new System.Text.StringBuilder();
				inducedmessage.AppendLine("<p class=\"hello\">");
				inducedmessage.AppendLine(LoadPack.Translate("Bonjour,"));
				inducedmessage.AppendLine("</p>");
				inducedmessage.AppendLine("<p>");
				inducedmessage.AppendLine(LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadPack.ProductName));
				inducedmessage.AppendLine("</p>");
				inducedmessage.AppendLine("<p>");
				inducedmessage.AppendLine(LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
				inducedmessage.AppendLine("</p>");
				inducedmessage.AppendLine("<p class=\"sign\">");
				inducedmessage.AppendLine(LoadPack.Translate("Le robot de tâches automatisées."));
				inducedmessage.AppendLine("</p>");
				// Only an exactly empty subject is replaced by the translated default.
				string subject = _Configuration.EmailSubject;
				if (subject == string.Empty)
					subject = LoadPack.Translate("Exportation des photos terminée");
				// Sends the temp paths and their target names as two arrays. The timer stops after
				// this call, so the reported duration includes the sending.
				SendFiles(ctx, _Configuration.URL, _Configuration.EmailAddress, NoProfil, "", subject, inducedmessage.ToString(), listeTmpFilename.ToArray(),
						listeFile.ToArray(), true, false);
				timeS.Stop();

				if (my_stats.Warnings.Count == 0)
				{
					// Kilobytes come from integer division; for example, 1,536,000 bytes give 1500
					// ko.
					OutArgs.Message = LoadPack.StringFormat(
						"L'exportation des photos s'est bien déroulée. {0} photos ont été exportées pour un total de {1}ko, transférés en {2}.",
						my_stats.NbPhotos, Convert.ToInt64((my_stats.TotalSize / 1024)), LoadPack.FormatDuration(timeS.ElapsedTime));
				}
				else
				{
					StringBuilder msg = new StringBuilder();
					msg.Append(LoadPack.StringFormat("L'exportation des photos est finie. {0} photos ont été exportées pour un total de {1}ko, transférés en {2}. Il subsiste néanmoins les erreurs suivantes qui se sont produites lors de l'exportation : ",
						my_stats.NbPhotos, Convert.ToInt64((my_stats.TotalSize / 1024)), LoadPack.FormatDuration(timeS.ElapsedTime)));
					msg.Append("<ul>");
					foreach (string warn in my_stats.Warnings)
					{
						msg.Append("<li>");
						msg.Append(warn);
						msg.Append("</li>");
					}
					msg.Append("</ul>");
					msg.Append("Les autres photos ont bien été exportées.");
					OutArgs.Message = msg.ToString();
					// Any warning flags the run as an error, even though the other photos were
					// sent.
					OutArgs.IsError = true;
				}
			}
			catch (Exception e)
			{
				throw new Exception(LoadPack.Translate("Erreur lors du calcul de l'exportation..."), e);
			}
		}
		/// <summary>
		/// Tallies shared between Run and the read callback; iStats holds the context's progress
		/// stats.
		/// </summary>
		class Stats
		{
			public int NbPhotos = 0;
			public long TotalSize = 0;
			public List<String> Warnings = new List<string>();
			public ProgressStats iStats;
		}		
	}

	/// <summary>
	/// Task settings: URL and EmailAddress go to SendFiles, and Filters is the XML filter. Width,
	/// Height, Strict and HTMLColor go to RetailImg.
	/// </summary>
	public class ExportPhotosModeleCronArgs : SerializableXml<ExportPhotosModeleCronArgs>
	{
		public VNWURL URL = new VNWURL();
		public string EmailAddress = "";
		public string EmailSubject = "";
		public string Filters = "";
		public int Width = 512;
		public int Height = 512;
		public bool Strict;
		public string HTMLColor;
		/// <summary>
		/// The recognised placeholders, in any case, are &lt;modele&gt;, &lt;niveau1&gt; to
		/// &lt;niveau4&gt;, &lt;ordre&gt;, &lt;photo&gt; and &lt;critmod&gt;, and ".jpg" is
		/// appended.
		/// </summary>
		public string Filename = "<Modele>-<Niveau2>-<Ordre>";
		public bool Inform = true;
	}
}
