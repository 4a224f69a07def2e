/*
 * Runs a scheduled import. It gathers files that match configured name patterns, from an FTP
 * server or from a local folder, into a temporary folder for the licence. It can zip them into an
 * archive, then unpacks compressed files and passes each file to one importer for each enabled
 * import type. A dictionary keyed by file name records what this run took, and it drives the
 * archive, the extraction and the final deletion from the source. Import types run in a fixed
 * order, and the referencier and client importers can replace the import options that later
 * importers receive through the shared replicator. An exception outside the per-file download
 * catch skips all remaining steps and is written to the log.
 */
using LoadResources;
using NetworkLayer.Utilitaires;
using mellaNia.Common;
using mellaNia.Importateur;
using mellaNia.Utilitaire;
using norroZo.Utilitaire;
using logger;
using RepGestionBase;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using TemplateObjet;
using TemplateObjet.API;

namespace mellaNia.TacheCron
{
	/// <summary>
	/// Scheduled task whose settings come from CronArgsImportation through base._Configuration. Run
	/// is its entry point and carries out the whole gather, archive, extract, import and delete
	/// sequence in one call.
	/// </summary>
	public class TacheCronImportation : CronTacheWithArgs<CronArgsImportation>
	{
		/// <summary>
		/// Counter added to archive file names. It is static, so it keeps growing across runs for
		/// the life of the process. It also separates two archives created within the same second,
		/// for example a name ending in -0.zip and then one ending in -1.zip.
		/// </summary>
		private static int CptArchive;

		/// <summary>
		/// Tells whether chemin resolves to an entry strictly inside dossier, after both are made
		/// absolute and any '..' segments are resolved. A separator is added to the folder so that
		/// a sibling such as 'import-x2' does not pass as inside 'import-x'. The length test
		/// rejects the folder itself. Example: folder '/tmp/import-x' and path
		/// '/tmp/import-x/../a.txt' resolve to '/tmp/import-x/' and '/tmp/a.txt', so the result is
		/// false. The comparison ignores case.
		/// </summary>
		private static bool EstDansDossier(string dossier, string chemin)
		{
			try
			{
				string dossierComplet = Path.GetFullPath(dossier).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
				string cheminComplet = Path.GetFullPath(chemin);
				return cheminComplet.StartsWith(dossierComplet, StringComparison.OrdinalIgnoreCase) && cheminComplet.Length > dossierComplet.Length;
			}
			catch (Exception)
			{
				// A path that GetFullPath cannot resolve, such as one with characters that are
				// invalid in a path, counts as outside the folder, so the caller skips that file.
				return false;
			}
		}

		/// <summary>
		/// Runs one import pass. The outcome goes back through OutArgs: IsError is decided only
		/// from the log state at the end, and Message gets a link to the log appended.
		/// </summary>
		protected override void Run(ContexteReplicateur ctx, CronTache.CronTacheRunOutArgs OutArgs)
		{
			// Cutoff for re-downloading, set three days before the last run that ended without
			// error. Example: if that run was at noon on day 10, FTP files dated noon on day 7 or
			// later are fetched again. Older files are skipped when NonReTelechargement is set.
			DateTime dateTime = base.LastExecutionWithoutError.AddDays(-3.0);
			OutArgs.IsError = false;
			// Every importer below shares this replicator. It holds the current import options
			// (OptionImp), passes them from one importer to the next, and receives the progress
			// messages.
			IEReplicateur iEReplicateur = new IEReplicateur(ctx.ProgressTraitment, ctx.SqlConnection, ctx.RepEnvironment, base._Configuration.No_Param_Referencier);
			// Everything logged inside this scope goes to the 'Importation' log, which is also
			// journaled to the database. The log is read at the end of the scope to set IsError.
			using (ctx.UseLog("Importation", use_thread: true, dbjournal: true, premiere: false, obligatoire: false))
			{
				// Connects the replicator to the log just opened, so its Message and
				// WriteException calls are recorded there.
				iEReplicateur.SetLog(ctx.Logs);
				ctx.Logs.Info(LoadPack.StringFormat("Importation automatique"));
				try
				{
					// Names of the files taken this run, used as a set whose values are always
					// empty strings. FTP names keep their case, while names copied from a local
					// folder are lower-cased. Archiving, extraction and source deletion all work
					// from this set.
					Dictionary<string, string> dictionary = new Dictionary<string, string>();
					// Working folder for the licence: TmpExePath followed directly by 'import-'
					// and the licence name, with no separator added between them.
					string text = ctx.Daemon.Config.TmpExePath + "import-" + ctx.Daemon.Licence.Name;
					DirectoryInfo directoryInfo = null;
					// Leftovers from an earlier run, for example one that stopped on an exception
					// before its cleanup, are removed so that only this run's files are imported.
					if (Directory.Exists(text))
					{
						directoryInfo = new DirectoryInfo(text);
						iEReplicateur.Message(LoadPack.StringFormat("Suppression des fichiers temporaires dans le dossier {0}", text));
						IOPlus.DeleteDossier(text);
					}
					// Recreated empty. directoryInfo is the folder the import step lists and the
					// folder deleted at the end.
					directoryInfo = Directory.CreateDirectory(text);
					iEReplicateur.Message(LoadPack.StringFormat("Création du dossier {0}", text));
					// A non-empty host selects the FTP source. Otherwise URL.Path is read as a
					// local folder.
					if (base._Configuration.URL.Host != "")
					{
						FtpClient ftpClient = new FtpClient(ctx.Daemon.Config.Proxy);
						ftpClient.URL = base._Configuration.URL;
						// Login happens before the try, so the finally that closes the connection
						// covers only the listing and the downloads.
						ftpClient.Login(ctx.ProgressTraitment);
						try
						{
							// NameFiles holds several wildcard patterns separated by ';'. Each
							// pattern is tried in turn against the whole server listing, which is
							// fetched once.
							string[] array = base._Configuration.NameFiles.Split(';');
							FtpClient.InfoFileFTP[] fileListAll = ftpClient.GetFileListAll(ctx.ProgressTraitment);
							foreach (string text2 in array)
							{
								// Turns a wildcard pattern into an anchored regex: '?' becomes one
								// character and '*' becomes any run of characters, while other
								// characters pass to the regex as they stand. Matching here is
								// case-sensitive. Example: 'stock*.csv' becomes '^stock(.*).csv$'.
								Regex regex = new Regex(("^" + text2 + "$").Replace("?", "(.)").Replace("*", "(.*)"));
								FtpClient.InfoFileFTP[] array2 = fileListAll;
								foreach (FtpClient.InfoFileFTP infoFileFTP in array2)
								{
									// A file that an earlier pattern already matched is in the
									// dictionary and is not fetched twice.
									if (regex.IsMatch(infoFileFTP.Name) && !dictionary.ContainsKey(infoFileFTP.Name))
									{
										// The local target is built from the name the server
										// reports. The check below rejects any name that would
										// resolve outside the working folder, such as one
										// containing '..' segments, and such files are logged and
										// skipped.
										string cheminLocal = text.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + infoFileFTP.Name;
										if (!EstDansDossier(text, cheminLocal))
										{
											iEReplicateur.Message(LoadPack.StringFormat("Nom de fichier ignoré : {0}", infoFileFTP.Name));
											continue;
										}
										// With NonReTelechargement off, every matching file is
										// downloaded whatever its date. With it on, only files
										// dated at or after the cutoff are downloaded.
										if (infoFileFTP.Date >= dateTime || !base._Configuration.NonReTelechargement)
										{
											// The name is recorded before the download and is
											// removed again if the download fails, so a failed
											// file is not archived, passed to extraction or,
											// with DeleteServeur, deleted from the server.
											dictionary.Add(infoFileFTP.Name, "");
											iEReplicateur.Message(LoadPack.StringFormat("Téléchargement du fichier : {0}", infoFileFTP.Name));
											try
											{
												ftpClient.Download(ctx.ProgressTraitment, infoFileFTP.Name, cheminLocal);
											}
											catch (Exception exception)
											{
												dictionary.Remove(infoFileFTP.Name);
												// The error is logged and the loop continues with
												// the next file, so one failed download does not
												// stop the run.
												iEReplicateur.WriteException(exception);
											}
										}
										else
										{
											// Reached only when NonReTelechargement is set and the
											// file is older than the cutoff. The file is not added
											// to the dictionary, so it is not archived, imported
											// or deleted from the server.
											iEReplicateur.Message(LoadPack.StringFormat("Déjà Téléchargement précédemment de : {0}", infoFileFTP.Name));
										}
									}
								}
							}
						}
						finally
						{
							// The connection is closed even when the listing or something outside
							// the per-file catch throws.
							ftpClient.Close();
						}
					}
					else
					{
						// Normalises the configured path in place, turning slashes into the
						// platform separator and removing a trailing separator. This changes the
						// configuration object itself, and the same normalisation is repeated
						// before deletion.
						base._Configuration.URL.Path = base._Configuration.URL.Path.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
						string[] array3 = base._Configuration.NameFiles.Split(';');
						List<FileInfo> list = new List<FileInfo>();
						// Only files directly in the folder are listed, not subfolders. This
						// branch has no date filter and no containment check, because the names
						// come from the local listing.
						list.AddRange(new DirectoryInfo(base._Configuration.URL.Path).GetFiles());
						// Sorting by name fixes the copy order. CompareTo is used, so the order
						// follows the current culture's string comparison.
						list.Sort((FileInfo x, FileInfo y) => x.Name.CompareTo(y.Name));
						string[] array4 = array3;
						foreach (string text3 in array4)
						{
							// Both the pattern and the file name are lower-cased, so matching here
							// ignores case, unlike the FTP branch.
							Regex regex2 = new Regex(("^" + text3.ToLower() + "$").Replace("?", "(.)").Replace("*", "(.*)"));
							foreach (FileInfo item in list)
							{
								// Keys are lower-cased, so two source files whose names differ
								// only by case share one key, and only the first in sorted order
								// is copied.
								if (regex2.IsMatch(item.Name.ToLower()) && !dictionary.ContainsKey(item.Name.ToLower()))
								{
									dictionary.Add(item.Name.ToLower(), "");
									iEReplicateur.Message(LoadPack.StringFormat("Copie du fichier : {0}", item));
									// The copy is written under the lower-cased name, which is
									// also its key, so the archive and extraction steps find it by
									// key.
									item.CopyTo(text.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + item.Name.ToLower(), overwrite: true);
								}
							}
						}
					}
					// Archiving is skipped when nothing was taken, so no empty archive is created.
					if (base._Configuration.Archive && dictionary.Count != 0)
					{
						string text4 = "";
						// When no CheminArchive is configured, archives go to an 'Archive-' folder
						// for the licence under the user's local application data.
						if (base._Configuration.CheminArchive != "")
						{
							text4 = base._Configuration.CheminArchive.Replace('/', Path.DirectorySeparatorChar);
						}
						else
						{
							text4 = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "Archive-" + ctx.Daemon.Licence.Name;
						}
						if (!Directory.Exists(text4))
						{
							Directory.CreateDirectory(text4);
							iEReplicateur.Message(LoadPack.StringFormat("Création du dossier {0}", text4));
						}
						// The 's' format gives a sortable date and time that contains colons, and
						// these are replaced by dots because ':' is not allowed in Windows file
						// names. The Replace applies only to the formatted name, not to the folder
						// path, so a drive letter's colon stays. The counter is read first and
						// then incremented.
						string fileName = text4.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + LoadPack.StringFormat("Archive-{0:s}-{1}.zip", DateTime.Now, TacheCronImportation.CptArchive++).Replace(':', '.');
						iEReplicateur.Message(LoadPack.StringFormat("Création de l'archive : {0}", fileName));
						FileStream fileStream = new FileStream(fileName, FileMode.OpenOrCreate);
						try
						{
							// Password is set to null before any file is added. Each entry is
							// added under its key, so the archive holds a flat list of the taken
							// files, named as they were on the source.
							ZipSecurizedArchive zipSecurizedArchive = new ZipSecurizedArchive(fileStream);
							zipSecurizedArchive.Password = null;
							try
							{
								foreach (string key in dictionary.Keys)
								{
									zipSecurizedArchive.AddFile(text.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + key, key);
								}
							}
							finally
							{
								// Closing the archive before the stream lets it finish writing
								// into the still-open stream. The nested finally blocks keep that
								// order even on failure.
								zipSecurizedArchive.Close();
							}
						}
						finally
						{
							fileStream.Close();
						}
					}
					List<string> list2 = new List<string>();
					// Receives the working folder and the set of taken names, and fills list2 with
					// names that are then logged. It runs after archiving, so the archive holds
					// the files as received, not their unpacked contents.
					global::mellaNia.Utilitaire.Extracteur.DecompressionLocal(text, dictionary, list2);
					foreach (string item2 in list2)
					{
						iEReplicateur.Message(LoadPack.StringFormat("Extraction de {0}", item2));
					}
					// The folder is listed once, after extraction, so unpacked files are included
					// and every import type below works from the same snapshot.
					FileSystemInfo[] fileSystemInfos = directoryInfo.GetFileSystemInfos();
					// Maps each import type to the regex for the file names that type should read.
					Dictionary<TImp, Regex> dictionary2 = new Dictionary<TImp, Regex>();
					foreach (CronArgsImportation.ImportFile typeFileImport in base._Configuration.TypeFileImport)
					{
						// An empty pattern is treated as '*', so that type reads every file in the
						// folder. The assignment changes the configuration entry itself.
						if (typeFileImport.TypeFile == "")
						{
							typeFileImport.TypeFile = "*";
						}
						Regex value = new Regex(("^" + typeFileImport.TypeFile.ToLower() + "$").Replace("?", "(.)").Replace("*", "(.*)"));
						// Add throws if the same import type is configured twice. The outer catch
						// then logs the exception, and no import runs.
						dictionary2.Add(typeFileImport.TImp, value);
					}
					// Each block below runs only when its flag is set in TypeImportations and a
					// pattern exists for it. The blocks run in a fixed order, and referencier
					// settings come first because their options pass on to every later importer. A
					// file whose name matches the patterns of several types is imported once by
					// each of them.
					if ((base._Configuration.TypeImportations & TImp.Referencier) == TImp.Referencier && dictionary2.ContainsKey(TImp.Referencier))
					{
						FileSystemInfo[] array5 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo in array5)
						{
							// Directories, such as ones left by extraction, are skipped. Names are
							// lower-cased to match the lower-cased patterns.
							if ((fileSystemInfo.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Referencier].IsMatch(fileSystemInfo.Name.ToLower()))
							{
								// Built with the replicator's current options. After Importer
								// runs, its own OptionImp becomes the options for all later
								// importers.
								IReferencier iReferencier = new IReferencier(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier);
								iReferencier.Importer(fileSystemInfo.FullName, ctx.ProgressTraitment);
								// Missing options after a referencier import are fatal. The
								// exception jumps to the outer catch, so no later import, source
								// deletion or cleanup of the working folder happens.
								if (iReferencier.OptionImp == null)
								{
									throw new FENBEZO_Exception(16777376, LoadPack.Translate("Paramétrages de référenciers"));
								}
								// With several matching referencier files, each one replaces the
								// options set by the one before it.
								iEReplicateur.SetOption(iReferencier.OptionImp);
							}
						}
					}
					// From here on, each type creates a new importer for each matching file and
					// passes the replicator's current options. Unlike the referencier and client
					// blocks, these importers do not pass options back.
					if ((base._Configuration.TypeImportations & TImp.Cat1) == TImp.Cat1 && dictionary2.ContainsKey(TImp.Cat1))
					{
						FileSystemInfo[] array6 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo2 in array6)
						{
							if ((fileSystemInfo2.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Cat1].IsMatch(fileSystemInfo2.Name.ToLower()))
							{
								new ICategorie1(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo2.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Cat2) == TImp.Cat2 && dictionary2.ContainsKey(TImp.Cat2))
					{
						FileSystemInfo[] array7 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo3 in array7)
						{
							if ((fileSystemInfo3.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Cat2].IsMatch(fileSystemInfo3.Name.ToLower()))
							{
								new ICategorie2(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo3.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Cat3) == TImp.Cat3 && dictionary2.ContainsKey(TImp.Cat3))
					{
						FileSystemInfo[] array8 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo4 in array8)
						{
							if ((fileSystemInfo4.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Cat3].IsMatch(fileSystemInfo4.Name.ToLower()))
							{
								new ICategorie3(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo4.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Cat4) == TImp.Cat4 && dictionary2.ContainsKey(TImp.Cat4))
					{
						FileSystemInfo[] array9 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo5 in array9)
						{
							if ((fileSystemInfo5.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Cat4].IsMatch(fileSystemInfo5.Name.ToLower()))
							{
								new ICategorie4(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo5.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.GrilleTaille) == TImp.GrilleTaille && dictionary2.ContainsKey(TImp.GrilleTaille))
					{
						FileSystemInfo[] array10 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo6 in array10)
						{
							if ((fileSystemInfo6.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.GrilleTaille].IsMatch(fileSystemInfo6.Name.ToLower()))
							{
								new ITailleGrille(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo6.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Taille) == TImp.Taille && dictionary2.ContainsKey(TImp.Taille))
					{
						FileSystemInfo[] array11 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo7 in array11)
						{
							if ((fileSystemInfo7.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Taille].IsMatch(fileSystemInfo7.Name.ToLower()))
							{
								new ITaille(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo7.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Niv1) == TImp.Niv1 && dictionary2.ContainsKey(TImp.Niv1))
					{
						FileSystemInfo[] array12 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo8 in array12)
						{
							if ((fileSystemInfo8.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Niv1].IsMatch(fileSystemInfo8.Name.ToLower()))
							{
								new INiveau1(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo8.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Niv2) == TImp.Niv2 && dictionary2.ContainsKey(TImp.Niv2))
					{
						FileSystemInfo[] array13 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo9 in array13)
						{
							if ((fileSystemInfo9.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Niv2].IsMatch(fileSystemInfo9.Name.ToLower()))
							{
								new INiveau2(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo9.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Niv3) == TImp.Niv3 && dictionary2.ContainsKey(TImp.Niv3))
					{
						FileSystemInfo[] array14 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo10 in array14)
						{
							if ((fileSystemInfo10.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Niv3].IsMatch(fileSystemInfo10.Name.ToLower()))
							{
								new INiveau3(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo10.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Niv4) == TImp.Niv4 && dictionary2.ContainsKey(TImp.Niv4))
					{
						FileSystemInfo[] array15 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo11 in array15)
						{
							if ((fileSystemInfo11.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Niv4].IsMatch(fileSystemInfo11.Name.ToLower()))
							{
								new INiveau4(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo11.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Saison) == TImp.Saison && dictionary2.ContainsKey(TImp.Saison))
					{
						FileSystemInfo[] array16 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo12 in array16)
						{
							if ((fileSystemInfo12.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Saison].IsMatch(fileSystemInfo12.Name.ToLower()))
							{
								new ISaison(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo12.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Collection) == TImp.Collection && dictionary2.ContainsKey(TImp.Collection))
					{
						FileSystemInfo[] array17 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo13 in array17)
						{
							if ((fileSystemInfo13.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Collection].IsMatch(fileSystemInfo13.Name.ToLower()))
							{
								new ICollection(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo13.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Magasin) == TImp.Magasin && dictionary2.ContainsKey(TImp.Magasin))
					{
						FileSystemInfo[] array18 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo14 in array18)
						{
							if ((fileSystemInfo14.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Magasin].IsMatch(fileSystemInfo14.Name.ToLower()))
							{
								new IMagasin(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo14.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Marque) == TImp.Marque && dictionary2.ContainsKey(TImp.Marque))
					{
						FileSystemInfo[] array19 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo15 in array19)
						{
							if ((fileSystemInfo15.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Marque].IsMatch(fileSystemInfo15.Name.ToLower()))
							{
								new IMarque(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo15.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.RFS) == TImp.RFS && dictionary2.ContainsKey(TImp.RFS))
					{
						FileSystemInfo[] array20 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo16 in array20)
						{
							if ((fileSystemInfo16.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.RFS].IsMatch(fileSystemInfo16.Name.ToLower()))
							{
								new ISous_Famille(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo16.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Client) == TImp.Client && dictionary2.ContainsKey(TImp.Client))
					{
						FileSystemInfo[] array21 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo17 in array21)
						{
							if ((fileSystemInfo17.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Client].IsMatch(fileSystemInfo17.Name.ToLower()))
							{
								// Client import needs the 'ImpClient' specific in the licence.
								// Without it, each matching file only logs a warning, and that
								// warning later marks the run as failed.
								if (ctx.RepEnvironment.Daemon.Licence.ContainsAllSpecifics(new string[1]
								{
									"ImpClient"
								}))
								{
									// Unlike the other importers, this one also takes No_Magasin.
									// As in the referencier block, its options replace the shared
									// ones, and missing options raise the same exception with the
									// same effect.
									IClient iClient = new IClient(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, base._Configuration.No_Magasin);
									iClient.Importer(fileSystemInfo17.FullName, ctx.ProgressTraitment);
									if (iClient.OptionImp == null)
									{
										throw new FENBEZO_Exception(16777376, LoadPack.Translate("Paramétrages de référenciers"));
									}
									iEReplicateur.SetOption(iClient.OptionImp);
								}
								else
								{
									ctx.Logs.Warning(LoadPack.Translate("Votre licence ne vous permet pas d'importer les clients.\nContacter le service commercial."));
								}
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.ChangementDeModele) == TImp.ChangementDeModele && dictionary2.ContainsKey(TImp.ChangementDeModele))
					{
						FileSystemInfo[] array22 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo18 in array22)
						{
							if ((fileSystemInfo18.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.ChangementDeModele].IsMatch(fileSystemInfo18.Name.ToLower()))
							{
								new IChangementDeModele(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo18.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Colis) == TImp.Colis && dictionary2.ContainsKey(TImp.Colis))
					{
						FileSystemInfo[] array23 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo19 in array23)
						{
							if ((fileSystemInfo19.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Colis].IsMatch(fileSystemInfo19.Name.ToLower()))
							{
								new IColis(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo19.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Modele) == TImp.Modele && dictionary2.ContainsKey(TImp.Modele))
					{
						FileSystemInfo[] array24 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo20 in array24)
						{
							if ((fileSystemInfo20.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Modele].IsMatch(fileSystemInfo20.Name.ToLower()))
							{
								// The default collection comes from the user's local behaviour
								// settings, not from the task configuration, as it also does for
								// the order, reception, transfer and price importers.
								new IModele(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, ctx.UserParams.LocalComportement.CollectionDefaut, base._Configuration.No_Marque, base._Configuration.No_Saison, base._Configuration.ListMagasin, base._Configuration.ForcerMonnaies, base._Configuration.No_Monnaies).Importer(fileSystemInfo20.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.DescriptionInternet) == TImp.DescriptionInternet && dictionary2.ContainsKey(TImp.DescriptionInternet))
					{
						FileSystemInfo[] array25 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo21 in array25)
						{
							if ((fileSystemInfo21.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.DescriptionInternet].IsMatch(fileSystemInfo21.Name.ToLower()))
							{
								new IDescription(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, base._Configuration.No_Marque, base._Configuration.No_Site).Importer(fileSystemInfo21.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Disponibilite) == TImp.Disponibilite && dictionary2.ContainsKey(TImp.Disponibilite))
					{
						FileSystemInfo[] array26 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo22 in array26)
						{
							if ((fileSystemInfo22.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Disponibilite].IsMatch(fileSystemInfo22.Name.ToLower()))
							{
								new IDispo(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, base._Configuration.No_Marque).Importer(fileSystemInfo22.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Commande) == TImp.Commande && dictionary2.ContainsKey(TImp.Commande))
					{
						FileSystemInfo[] array27 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo23 in array27)
						{
							if ((fileSystemInfo23.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Commande].IsMatch(fileSystemInfo23.Name.ToLower()))
							{
								// Both date arguments are DateTime.Now, each read separately while
								// the importer is built, so they can differ by a few ticks.
								new ICommande(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, ctx.UserParams.LocalComportement.CollectionDefaut, base._Configuration.No_Marque, base._Configuration.No_Magasin, DateTime.Now, base._Configuration.Coef_Pa, DateTime.Now, base._Configuration.TypeCde, base._Configuration.ForcerMonnaies, base._Configuration.No_Monnaies).Importer(fileSystemInfo23.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.CommandeTwo) == TImp.CommandeTwo && dictionary2.ContainsKey(TImp.CommandeTwo))
					{
						FileSystemInfo[] array28 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo24 in array28)
						{
							if ((fileSystemInfo24.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.CommandeTwo].IsMatch(fileSystemInfo24.Name.ToLower()))
							{
								new ICommandeTwo(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, ctx.UserParams.LocalComportement.CollectionDefaut, base._Configuration.No_Marque, base._Configuration.No_Magasin, DateTime.Now, base._Configuration.Coef_Pa, DateTime.Now, base._Configuration.TypeCde, base._Configuration.ForcerMonnaies, base._Configuration.No_Monnaies).Importer(fileSystemInfo24.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.RecCde) == TImp.RecCde && dictionary2.ContainsKey(TImp.RecCde))
					{
						FileSystemInfo[] array29 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo25 in array29)
						{
							if ((fileSystemInfo25.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.RecCde].IsMatch(fileSystemInfo25.Name.ToLower()))
							{
								// IRecCde and IReception take the same argument list, with a
								// decimal 0 after Coef_Pa where the order importers pass a second
								// date and TypeCde.
								new IRecCde(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, ctx.UserParams.LocalComportement.CollectionDefaut, base._Configuration.No_Marque, base._Configuration.No_Magasin, DateTime.Now, base._Configuration.Coef_Pa, 0.0m, base._Configuration.ForcerMonnaies, base._Configuration.No_Monnaies).Importer(fileSystemInfo25.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Reception) == TImp.Reception && dictionary2.ContainsKey(TImp.Reception))
					{
						FileSystemInfo[] array30 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo26 in array30)
						{
							if ((fileSystemInfo26.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Reception].IsMatch(fileSystemInfo26.Name.ToLower()))
							{
								new IReception(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, ctx.UserParams.LocalComportement.CollectionDefaut, base._Configuration.No_Marque, base._Configuration.No_Magasin, DateTime.Now, base._Configuration.Coef_Pa, 0.0m, base._Configuration.ForcerMonnaies, base._Configuration.No_Monnaies).Importer(fileSystemInfo26.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Transfert) == TImp.Transfert && dictionary2.ContainsKey(TImp.Transfert))
					{
						FileSystemInfo[] array31 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo27 in array31)
						{
							if ((fileSystemInfo27.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Transfert].IsMatch(fileSystemInfo27.Name.ToLower()))
							{
								// Transfers take two store numbers from the configuration,
								// No_MagasinE and No_MagasinR, in place of the single No_Magasin.
								new ITransfert(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, ctx.UserParams.LocalComportement.CollectionDefaut, base._Configuration.No_Marque, base._Configuration.No_MagasinE, base._Configuration.No_MagasinR, DateTime.Now, base._Configuration.Coef_Pa, base._Configuration.TypeUniversalMvt).Importer(fileSystemInfo27.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.ChangementPrix) == TImp.ChangementPrix && dictionary2.ContainsKey(TImp.ChangementPrix))
					{
						FileSystemInfo[] array32 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo28 in array32)
						{
							if ((fileSystemInfo28.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.ChangementPrix].IsMatch(fileSystemInfo28.Name.ToLower()))
							{
								new IPrix(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, ctx.UserParams.LocalComportement.CollectionDefaut, base._Configuration.No_Marque, base._Configuration.ListMagasin, DateTime.Now, base._Configuration.ForcerMonnaies, base._Configuration.No_Monnaies).Importer(fileSystemInfo28.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Solde) == TImp.Solde && dictionary2.ContainsKey(TImp.Solde))
					{
						FileSystemInfo[] array33 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo29 in array33)
						{
							if ((fileSystemInfo29.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Solde].IsMatch(fileSystemInfo29.Name.ToLower()))
							{
								// Both date arguments are DateTime.Now, and the last argument is
								// an empty string.
								new ISolde(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, base._Configuration.No_Marque, base._Configuration.ListMagasin, DateTime.Now, DateTime.Now, base._Configuration.ForcerMonnaies, base._Configuration.No_Monnaies, base._Configuration.Promo, base._Configuration.TypeMagasin, base._Configuration.TypeInternet, "").Importer(fileSystemInfo29.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Vente) == TImp.Vente && dictionary2.ContainsKey(TImp.Vente))
					{
						FileSystemInfo[] array34 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo30 in array34)
						{
							if ((fileSystemInfo30.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Vente].IsMatch(fileSystemInfo30.Name.ToLower()))
							{
								new IVente(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier, base._Configuration.No_Sous_Famille, base._Configuration.No_Vendeur, base._Configuration.ForcerMonnaies, base._Configuration.No_Monnaies, base._Configuration.SansModifStock).Importer(fileSystemInfo30.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Inventaire) == TImp.Inventaire && dictionary2.ContainsKey(TImp.Inventaire))
					{
						FileSystemInfo[] array35 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo31 in array35)
						{
							if ((fileSystemInfo31.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Inventaire].IsMatch(fileSystemInfo31.Name.ToLower()))
							{
								new IInventaireBarres(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo31.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.ChequeCad) == TImp.ChequeCad && dictionary2.ContainsKey(TImp.ChequeCad))
					{
						FileSystemInfo[] array36 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo32 in array36)
						{
							if ((fileSystemInfo32.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.ChequeCad].IsMatch(fileSystemInfo32.Name.ToLower()))
							{
								new IChequeCad(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo32.FullName, ctx.ProgressTraitment);
							}
						}
					}
					if ((base._Configuration.TypeImportations & TImp.Reservation) == TImp.Reservation && dictionary2.ContainsKey(TImp.Reservation))
					{
						FileSystemInfo[] array37 = fileSystemInfos;
						foreach (FileSystemInfo fileSystemInfo33 in array37)
						{
							if ((fileSystemInfo33.Attributes & FileAttributes.Directory) != FileAttributes.Directory && dictionary2[TImp.Reservation].IsMatch(fileSystemInfo33.Name.ToLower()))
							{
								new IReservation(iEReplicateur, ctx.UserParams, iEReplicateur.OptionImp, base._Configuration.No_Param_Referencier).Importer(fileSystemInfo33.FullName, ctx.ProgressTraitment);
							}
						}
					}
					// Deletion happens only after all imports and covers every name taken this
					// run whose download succeeded. An exception earlier skips this
					// step, so the source files are kept for the next run.
					if (base._Configuration.DeleteServeur)
					{
						// The source type is chosen again from the host, which matches the branch
						// that gathered the files.
						if (base._Configuration.URL.Host != "")
						{
							FtpClient ftpClient2 = new FtpClient(ctx.Daemon.Config.Proxy);
							ftpClient2.URL = base._Configuration.URL;
							ftpClient2.Login(ctx.ProgressTraitment);
							try
							{
								foreach (string key2 in dictionary.Keys)
								{
									// Each key is an FTP name in its original case, as it was
									// downloaded. A failure here goes to the outer catch, and the
									// working folder is then not deleted.
									ftpClient2.DeleteRemoteFile(ctx.ProgressTraitment, key2);
								}
							}
							finally
							{
								ftpClient2.Close();
							}
						}
						else
						{
							base._Configuration.URL.Path = base._Configuration.URL.Path.Replace('/', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
							foreach (FileInfo fileSource in new DirectoryInfo(base._Configuration.URL.Path).GetFiles())
							{
								// The key is the lower-cased name, so each source file is matched by its
								// lower-cased name and deleted under its own.
								if (dictionary.ContainsKey(fileSource.Name.ToLower()))
									fileSource.Delete();
							}
						}
					}
					// Removes the working folder only on this success path. After an exception the
					// folder stays until the next run clears it at the start.
					IOPlus.DeleteDossier(directoryInfo);
				}
				catch (Exception exception2)
				{
					// Any exception that reaches this point is written through the replicator. Run
					// then carries on to the status step instead of passing the exception to the
					// scheduler.
					iEReplicateur.WriteException(exception2);
				}
				// IsError depends only on the log: any error or warning recorded during the scope
				// marks the run as failed, including the licence warning for clients.
				if (ctx.Logs.HasErrors || ctx.Logs.HasWarning)
				{
					OutArgs.IsError = true;
				}
				ctx.Logs.Info(LoadPack.StringFormat("Fin du traitement"));
				// A link to this run's log is appended to whatever message OutArgs already holds.
				OutArgs.Message += SUlogInfo.GetLien(ctx.Logs);
			}
		}
	}
}
