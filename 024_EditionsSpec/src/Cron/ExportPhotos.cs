/*
 * Exports the photos matching the task filter to an FTP server as resized JPEG files. A count
 * query first sizes the progress bar. The row query's callback then logs in once and, for each
 * photo, loads the large image, resizes it, encodes it to an in-memory JPEG, removes any remote
 * file of that name and uploads it. Load, resize and encode failures become warnings and the loop
 * moves on, while an upload failure ends the run; Stats gathers counts, bytes and warnings for the
 * final message.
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
	public class ExportPhotos : norroZo.Utilitaire.CronTacheWithArgs<ExportPhotosCronArgs>
	{
		protected override void Run(ContexteReplicateur ctx, norroZo.Utilitaire.CronTache.CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;
			OutArgs.Message = "";
			try
			{
				string sql = "SELECT count(no_photo) FROM photo AS p";
				string sqlC = "SELECT no_photo, data FROM photo AS p";
				UserFilterComponent mFiche = ctx.CreateFilter("");
				mFiche.FilterQuery(sqlC);
				mFiche.XMLFilter = _Configuration.Filters;
				// Both queries get the same filter text, so the count matches the rows the
				// callback will read.
				if (mFiche.SQLFilter != "")
				{
					sqlC += " WHERE " + mFiche.SQLFilter;
					sql += " WHERE " + mFiche.SQLFilter;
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

				SQLDirectReader mReaderC = new RepGestionSQL.SQLDirectReader(ctx.Pool, sqlC);
				// Runs with the open result set. The FTP connection is opened once for all rows
				// and is closed in the finally, even when an exception leaves the loop.
				mReaderC.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				{
					//Connexion
					FtpClient mFtp = new FtpClient(ctx.Daemon.Config.Proxy);
					mFtp.BinaryMode = true;
					mFtp.URL = _Configuration.FTP_URL;
					mFtp.Login(Reader);
					try
					{
						while (SqlDataResult.DataReader.Read())
						{
							Reader.CancelCheck();
							string no_photo = SqlDataResult.DataReader.GetString(0);
							Exception subex = null;
							try
							{
								// The nested catches label the failing stage: a missing image or a
								// load error is reported as decoding, a resize error as resizing
								// and an encode error as extraction.
								Image img = norroZo.Utilitaire.MetierSequencePhoto.GetPhotoImage(ctx, no_photo, PhotoSize.Big);
								if (img == null)
									throw new Exception(LoadPack.StringFormat("Photo n°{0} non définie ou vide !", no_photo));
								try
								{
									Image decodI =
										LoadPack.RetailImg(img, _Configuration.Width, _Configuration.Height, _Configuration.Strict, StringSQL.FromHTMLColorCode(_Configuration.HTMLColor));
									Stream istr = new MemoryStream();
									try
									{
										LoadPack.HiResSaveImg(decodI, img.RawFormat, istr, System.Drawing.Imaging.ImageFormat.Jpeg);
										my_stats.NbPhotos++;
										my_stats.TotalSize += (istr.Length);
										// Rewinds the stream to offset 0 so the upload sends the
										// whole JPEG just written.
										istr.Seek(0, System.IO.SeekOrigin.Begin);
										
										// The remote name is the configured prefix plus the photo
										// id; for example, prefix "photo-" and id 123 give
										// "photo-123.jpg".
										string photoname = _Configuration.Filename + SqlDataResult.DataReader.GetString(0) + ".jpg";
										try
										{
											// Any error from the delete is discarded, and the
											// upload is attempted regardless.
											mFtp.DeleteRemoteFile(Reader, photoname);
										}
										catch { }
										//Envoi de photos
										try
										{
											mFtp.Upload(Reader, istr, photoname);
										}
										catch (Exception e)
										{
											// Upload errors are not turned into warnings. They are
											// kept in subex and rethrown after the handlers, so
											// they leave the callback and are wrapped by the outer
											// catch.
											subex = e;
										}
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

							my_stats.iStats.CurrentNbMade++;
						}
					}
					finally
					{
						mFtp.Close();
					}
				};
				NetworkLayer.Utilitaires.VNWChrono timeS = new NetworkLayer.Utilitaires.VNWChrono();
				timeS.Start();
				mReaderC.Execute(ctx.ProgressTraitment);
				timeS.Stop();

				ctx.Logs.NF525.Audit110_ExportationDonnees(String.Format("Exportation des photos"));

				if (my_stats.Warnings.Count == 0)
				{
					// Kilobytes come from integer division; for example, 2,560,000 bytes give 2500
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
					// uploaded.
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
		/// stats for step and counter updates.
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
	/// Task settings: FTP_URL is the upload target and Filters the XML filter. Width, Height,
	/// Strict and HTMLColor go to RetailImg, with HTMLColor passed through FromHTMLColorCode.
	/// </summary>
	public class ExportPhotosCronArgs : SerializableXml<ExportPhotosCronArgs>
	{
		public VNWURL FTP_URL = new VNWURL();
		public string Filters = "";
		public int Width = 512;
		public int Height = 512;
		public bool Strict;
		public string HTMLColor;
		public string Filename = "photo-";
		public bool Inform = true;
	}
}
