/*
 * Runs the main Polaris window. Main allows one instance per user, reads the auto-connect
 * arguments and builds the form. The constructor then prepares the working folders, loads plugins,
 * hooks the replication link (SGBDM.Replicateur) and starts metrics. Link events arrive off the UI
 * thread and are marshalled with Invoke or BeginInvoke into UpdateReplicateurThings, which
 * compares the new link flags with _LastLinkStatus and hands off to the Handle_Link* methods that
 * paint the diodes and apply rights, menus and toolbar. Replicateur_AfterLogin and
 * Replicateur_BeforeDisconnect bracket each session. ForceClose is shared state: while it is true,
 * logging, diode painting and link handling are skipped, and closing does the full cleanup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ObnoTor;
using AvForm.VirtualForms;
using DesignProgress;
using ImpressionDirect.Afficheur;
using InfosReaders;
using IOLicence;
using LienSGBDM;
using logger;
using LoadResources;
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using NetworkLayer.Utilitaires;
using Parametre;
using solsaVex.ClientApi.Core;
using piu_GestionStock.Metier.BaseSetup;
using norroZo.Parametre;
using evroBex;
using RepClient;
using RepClient.Constantes;
using RepClient.RepMessaging;
using RepClient.Utilitaires;
using DalvaFen;
using RepDaemon;
using RepDaemon.Utilitaires;
using RepDaemon.WebService2;
using RepGestionSQL;
using SqlPhotosCollection;
using TemplateObjet;
using TemplateObjet.API;
using utilitaires;
using RepLinkStatus = DalvaFen.Constantes.StreamState;
using ParamsControl = TemplateObjet.ParamsControl;

namespace Polaris;

public class formPolaris : VForm
{
	/// <summary>
	/// Counts pending move and resize notices for the one-second timer1 debounce. It stays null
	/// until the first successful login creates it, so moves before then are not counted.
	/// </summary>
	private List<int> _resize;

	/// <summary>
	/// Set only at the very end of the constructor. Main runs the message loop only when it is
	/// true, so any early return in the constructor ends the program.
	/// </summary>
	public bool Started;

	/// <summary>
	/// Startup splash. The first anti-timeout tick closes it and sets this to null, after which
	/// LoadedPluginChange no longer reports plugin names.
	/// </summary>
	private SplashWindow _splashWindows;

	/// <summary>
	/// Thread that built the form. Callbacks compare against it to choose between calling UI code
	/// directly and posting it with BeginInvoke.
	/// </summary>
	private Thread __GraphicThread;

	/// <summary>
	/// While true, timer1_Tick leaves pending _resize notices in place;
	/// webBrowser1_DocumentCompleted clears it.
	/// </summary>
	private bool StopNavi;

	/// <summary>
	/// Mirrors the ParamsVegaLogsIntoWindows parameter and is refreshed by UpdateLogsLayer. When
	/// true, every log line is also sent to LogWindow.
	/// </summary>
	private bool _LogsIntoWin;

	/// <summary>
	/// Keeps at most one keep-alive ping in flight: set when a ping job starts, cleared when it
	/// completes, whatever the outcome.
	/// </summary>
	private bool _requestingPING;

	/// <summary>
	/// Cleared by the nosplash argument. It also makes the constructor switch the anti-timeout
	/// timer to 30 seconds at once rather than after the splash closes.
	/// </summary>
	internal static bool _DoSplash = true;

	/// <summary>
	/// Built from the host=, user=, port= and pass= arguments. Main discards it unless host, user
	/// and password are all non-empty, and formPolaris_Shown then connects with it.
	/// </summary>
	private static NetworkLayer.Utilitaires.VNWURL _AutoConnectURL = null;

	private System.ComponentModel.IContainer components;

	private VegaControl.VMainMenu mainPolaris;

	private System.Windows.Forms.ImageList imageList1;

	private VegaControl.VMMenuItem vmMenuItem1;

	private VegaControl.VMMenuItem vmMenuItem2;

	private VegaControl.VMMenuItem vmMenuItem3;

	private VegaControl.VPictureBox DiodeRepLink;

	private VegaControl.VPictureBox DiodeRepSecure;

	private VegaControl.VButton vButtonSession;

	private VegaControl.VGroupBox vGroupConnect;

	private VegaControl.VContextMenu vContextMenu1;

	private VegaControl.VMenuItem vMenuItem2;

	private VegaControl.VMenuItem vMenuItem3;

	private VegaControl.VMenuItem vMenuItem4;

	private VegaControl.VToolStrip toolStripBox;

	/// <summary>
	/// Ticks every 5 seconds (the designer value) until the splash closes, then every 30 seconds.
	/// Each tick may send a ping and checks user inactivity.
	/// </summary>
	private System.Windows.Forms.Timer timerRepAntiTimeOut;

	private VegaControl.VPanel panel1;

	private System.Windows.Forms.NotifyIcon mainNotifyIcon;

	/// <summary>
	/// One-second blink timer for isolated or school mode. It alternates the diodes between the red
	/// image and their stored state images.
	/// </summary>
	private System.Windows.Forms.Timer timerIsolationMode;

	/// <summary>
	/// Debounce for server-pushed parameter changes: each notice restarts it, so a burst of changes
	/// gives one reload a second after the last notice.
	/// </summary>
	private VegaControl.VTimer vParamLecture;

	/// <summary>
	/// One-second debounce after window moves and toolbar resizes.
	/// </summary>
	private System.Windows.Forms.Timer timer1;

	private WebView.WebUser webUser1;

	private bool _resizing;

	private delegate void InvokeDelegate();

	/// <summary>
	/// Builds a fresh menu on every read, altered by the plugins and filtered against the current
	/// licence and rights. Callers therefore never share the form's own menu instance.
	/// </summary>
	public override VegaControl.VMainMenu MainMenu
	{
		get
		{
			VegaControl.VMainMenu vMainMenu = new VegaControl.VMainMenu();
			RepClient.RepStream replicateur = SGBDM.Replicateur;
			ObnoTor.PluginMenuEntry.AlterMenuUI(PlugInManager, vMainMenu.MenuItems);
			ObnoTor.PluginMenuEntry.SecurityRecurCheckMenuItem(vMainMenu.MenuItems, replicateur.CurrentLicence, replicateur.CurrentRights);
			return vMainMenu;
		}
	}

	/// <summary>
	/// Grants full control on the directory to the named account or group. It throws
	/// IdentityNotMappedException when the name does not resolve, and _CreateDir relies on that to
	/// try the next name.
	/// </summary>
	private void _DirectoryAddSecurity(string Directory, string User)
	{
		OsVersionHelper.AddDirectorySecurity(Directory, User, FileSystemRights.FullControl, AccessControlType.Allow);
	}

	private PlugIns.PluginManager PlugInManager = PlugIns.PluginManager.DefaultManager;

	/// <summary>
	/// State images of the two diodes as last set. timerIsolationMode restores them after each red
	/// blink, so the Handle_* methods update these fields and not only the picture boxes.
	/// </summary>
	private Image _DiodeRepSecureImg = LoadPack.Images("circle_grey");

	private Image _DiodeRepLinkImg = LoadPack.Images("circle_grey");

	private Image _DiodeRepIsolation = LoadPack.Images("circle_red");

	/// <summary>
	/// Link flags as last handled by UpdateReplicateurThings. It is reset to Disconnected when the
	/// link changes during a forced close, so the next connection is seen as a full change.
	/// </summary>
	private RepLinkStatus _LastLinkStatus;

	/// <summary>
	/// Profile number whose window positions were last loaded. ApplyOptions reloads positions only
	/// when the connected profile differs, and disconnect empties it so the next login always
	/// reloads.
	/// </summary>
	private string _No_ProfileCurrent = "";

	/// <summary>
	/// Open progress alerts keyed by the first line of their message. Access is locked on the
	/// dictionary itself, both in the alert handler and in CloseAllInProgress.
	/// </summary>
	private Dictionary<string, ProgressAlertWindow> _in_progressw = new Dictionary<string, ProgressAlertWindow>();

	/// <summary>
	/// Trimmed, upper-case name of the connected store, shown in the title. It is empty when
	/// unknown and after logout.
	/// </summary>
	private string _cacheMagName = "";

	/// <summary>
	/// Works in a fixed order: splash, certificate check, log hook and base folders, then controls,
	/// link events and plugins, and finally metrics. If creating the folders or assigning plugin
	/// rights fails, the constructor returns early with Started still false, so Main exits. Other
	/// plugin-loading errors only show a message box.
	/// </summary>
	public formPolaris()
	{
		__GraphicThread = Thread.CurrentThread;
		if (_DoSplash)
		{
			_splashWindows = new SplashWindow();
			_splashWindows.Show();
			// Pumps pending messages so the splash paints before the slow startup work blocks the
			// UI thread.
			Application.DoEvents();
		}
		RepStream.InstallCertificatesValidation(null);
		ULog.AppLog.LogSystem.LogsCallback = __LogsCallback;
		// Relative names, so they resolve against the current working directory; each folder is
		// created only when missing.
		string[] array = new string[3] { "Cache", "Local", "update-tmp" };
		foreach (string text in array)
		{
			try
			{
				if (!Directory.Exists(text))
				{
					_CreateDir(text);
				}
			}
			catch (Exception ex)
			{
				ULog.AppLog.Critical(ex, "Création des répertoires de base");
				return;
			}
		}
		InitializeComponent();
		mainNotifyIcon.ContextMenu = new ContextMenu();
		mainNotifyIcon.ContextMenu.Popup += ContextMenu_Popup;
		if (!_DoSplash)
		{
			timerRepAntiTimeOut.Interval = 30000;
		}
		ChangeAppTitle(null);
		base.Closing += formPolaris_Closing;
		VForm.ScreenshotGeneralEvent += VForm_ScreenshotGeneralEvent;
		VForm.SupportGeneralEvent += VForm_SupportGeneralEvent;
		WindowsManager.Manager.SetMainWindow(this);
		SGBDM.Replicateur.AfterLogin += Replicateur_AfterLogin;
		SGBDM.Replicateur.BeforeDisconnect += Replicateur_BeforeDisconnect;
		SGBDM.Replicateur.UpdateNeeded += Replicateur_UpdateNeeded;
		InitReplicateurLink();
		try
		{
			string text2 = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase.Replace("file:///", "").Replace('/', Path.DirectorySeparatorChar));
			if (Environment.OSVersion.Platform == PlatformID.Unix)
			{
				// Removing the prefix also drops the leading slash of an absolute Unix path, so it
				// is put back here.
				text2 = "/" + text2;
			}
			// Each loaded file name is reported to the splash through LoadedPluginChange. The
			// direct call with an empty name that follows resets the splash label to empty.
			PlugInManager.LookForPlugins(text2, "*.exe", true, LoadedPluginChange, true);
			PlugInManager.LookForPlugins(text2, "*.dll", false, LoadedPluginChange, true, "wa", "OpenNETCF");
			LoadedPluginChange(PlugInManager, "");
			PlugInManager.InitPlugins();
			// Toolbar badges follow plugin menu entries: each entry's CustomInfos event updates
			// the toolbar button tagged with that entry.
			foreach (PlugIns.PluginEntry allEntry in PlugInManager.GetAllEntries())
			{
				if (allEntry is ObnoTor.PluginMenuEntry)
				{
					allEntry.CustomInfos += RefreshToolBarPuces;
				}
			}
			ObnoTor.PluginMenuEntry.AlterMenuUI(PlugInManager, mainPolaris.MenuItems);
			PlugInManager.SetParamsList(Parametre.Params.Set);
			// Loads network-level parameters before any login, so logging, caches and auto-connect
			// options have values from startup.
			CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, Params.Set, new MetierParametre.ParamLocationParam(ParamsControl.ParamLocation.NetworkParams), "", "");
			UpdateLogsLayer();
			SystemCaches.InitSystemCache(SGBDM.Caches, Params.Set);
		}
		catch (Exception ex2)
		{
			MessageBox.Show(LoadPack.Translate("Erreur au démarrage du programme : ") + ex2.Message, LoadPack.Translate("Erreur"), MessageBoxButtons.OK);
		}
		try
		{
			// Null licence and rights apply the not-connected state to plugins and menu before any
			// session exists.
			PlugInManager.Attrib(null, null);
			ObnoTor.PluginMenuEntry.SecurityRecurCheckMenuItem(mainPolaris.MenuItems, null, null);
		}
		catch (Exception ex3)
		{
			ULog.AppLog.Critical(new FENBEZO_Exception(ex3, 33554564u));
			return;
		}
		Started = true;
		// Metrics are allowed only while ParamsAllowUsingMetrics is true. The sender posts only
		// when a user is connected and turns any API error into NotReadyException. The delegate
		// returns 30 whether or not anything was sent.
		IOLicence.MetricsManager.App = new IOLicence.MetricsManager((IOLicence.MetricsManager s) => CurrentUser.Params.GetBool("ParamsAllowUsingMetrics"), async delegate(IOLicence.MetricsManager s, List<MetricData> metrics, string idp, CancellationToken ct)
		{
			RepClient.RepStream replicateur2 = SGBDM.Replicateur;
			if (replicateur2 != null && replicateur2.CurrentUser != null)
			{
				using (ContexteFrontEnd ctx = new ContexteFrontEnd(new ProgressTraitment()))
				{
					await Task.Run(delegate
					{
						try
						{
							ctx.APIs.GetApi<ClientCore>().TerminalPostMetrics(metrics, idp);
						}
						catch (Exception ex5)
						{
							throw new IOLicence.MetricsManager.NotReadyException(ex5.Message);
						}
					});
				}
			}
			return 30;
		}, true);
		// Every VForm opening is recorded as a usage event named after the window's full type
		// name.
		VFormOpening += delegate(object form, EventArgs _)
		{
			IOLicence.MetricsManager.App.AddUsage("window_" + form.GetType().FullName, true);
		};
		webUser1.NameApp = "dashboard";
	}

	/// <summary>
	/// Creates the folder, then grants full control to the first of three group names that resolves
	/// on this machine. If none resolves, or anything else fails, the folder is deleted
	/// non-recursively (so only while still empty). The method then throws a FENBEZO_Exception
	/// whose message puts the folder name in {0} and the path separator in {1}.
	/// </summary>
	private void _CreateDir(string dir)
	{
		try
		{
			Directory.CreateDirectory(dir);
			try
			{
				_DirectoryAddSecurity(Path.GetFullPath(dir), "Tout le monde");
			}
			catch (IdentityNotMappedException)
			{
				try
				{
					_DirectoryAddSecurity(Path.GetFullPath(dir), "All users");
				}
				catch (IdentityNotMappedException)
				{
					try
					{
						_DirectoryAddSecurity(Path.GetFullPath(dir), "Polaris");
					}
					catch (IdentityNotMappedException ex)
					{
						throw new Exception(LoadPack.StringFormat("Impossible de trouver le groupe d'utilisateurs «Polaris», assurez-vous d'avoir créé ce groupe et que l'utilisateur en cours en soit membre !"), ex);
					}
				}
			}
		}
		catch (Exception inner)
		{
			if (Directory.Exists(dir))
			{
				try
				{
					// Errors from this cleanup are ignored, so the original failure is the one
					// reported.
					Directory.Delete(dir, recursive: false);
				}
				catch
				{
				}
			}
			throw new FENBEZO_Exception(inner, 0u, LoadPack.StringFormat("Impossible de créer le répertoire «.{1}{0}{1}», assurez-vous d'avoir les droits sur les répertoires «.{1}Local{1}», «.{1}Cache{1}» et «.{1}update-tmp{1}»", dir, Path.DirectorySeparatorChar));
		}
	}

	/// <summary>
	/// Builds the title from product name, mode markers, store, till code, user and licence. It
	/// falls back to a not-connected title when licence, service, token or user is missing. The
	/// window gets the full text, but the tray tooltip, which NotifyIcon keeps short, is cut to 62
	/// characters: a 70-character title becomes its first 61 characters plus an ellipsis.
	/// </summary>
	public void ChangeAppTitle(RepClient.RepStream currentRep)
	{
		int num = 62;
		StringBuilder stringBuilder = new StringBuilder();
		if (currentRep != null)
		{
			IOLicence.IOLicence currentLicence = currentRep.CurrentLicence;
			RepServerInfos currentService = currentRep.CurrentService;
			RepConnectedUser currentUser = currentRep.CurrentUser;
			Token currentToken = currentRep.CurrentToken;
			if (currentLicence != null && currentService != null && currentToken != null && currentUser != null)
			{
				stringBuilder.Append(LoadPack.ProductName);
				if (currentService.IsolatedMode)
				{
					stringBuilder.Append(" [!!");
					stringBuilder.Append(LoadPack.Translate("Mode Isolé"));
					stringBuilder.Append("!!]");
				}
				if (currentService.ModeEcoleCaisse)
				{
					stringBuilder.Append(" [!!");
					stringBuilder.Append(LoadPack.Translate("Mode école (caisse)"));
					stringBuilder.Append("!!]");
				}
				stringBuilder.Append(" - ");
				stringBuilder.Append(LoadPack.StringFormat("Mag. {0} / Caisse {1}", _cacheMagName, currentToken.CodeCaisse));
				stringBuilder.Append(" - ");
				stringBuilder.Append(FormatString.StylePrenom(currentUser.Name));
				stringBuilder.Append(" (");
				stringBuilder.Append(currentLicence.Name);
				stringBuilder.Append(" [");
				stringBuilder.Append(currentLicence.LicenceID);
				stringBuilder.Append("]");
				stringBuilder.Append(")");
			}
		}
		if (stringBuilder.Length == 0)
		{
			stringBuilder.Append(LoadPack.ProductName);
			stringBuilder.Append(" - ");
			stringBuilder.Append(LoadPack.Translate("Non connecté"));
		}
		string text = stringBuilder.ToString();
		if (text.Length > num)
		{
			text = text.Substring(0, num - 1) + "…";
		}
		Text = stringBuilder.ToString();
		mainNotifyIcon.Text = text;
	}

	/// <summary>
	/// Shows the file name of each loaded plugin on the splash while the splash exists.
	/// </summary>
	private void LoadedPluginChange(PlugIns.PluginManager Manager, string Filename)
	{
		if (_splashWindows != null)
		{
			_splashWindows.PluginLoaded = Path.GetFileName(Filename);
		}
	}

	/// <summary>
	/// Runs before the link closes. While still connected, it closes the sales debits and writes
	/// the stop audit, clearing ForceClose for that time so the log callback still handles those
	/// lines. It then sets ForceClose so later link events skip UI work. Finally it saves window
	/// positions, detaches the audit forwarder, resets the comfort settings and resets menus,
	/// rights and title on the UI thread.
	/// </summary>
	private void Replicateur_BeforeDisconnect(RepClient.RepStream Replicateur)
	{
		if ((Replicateur.LinkState & RepLinkStatus.Connected) == RepLinkStatus.Connected)
		{
			ForceClose = false;
			MetierJourneeVente.DeconnexteDebitAll();
			ULog.AppLog.NF525.Audit40_ArretApplicatif(CurrentUser.Params.Username);
			ULog.AppLog.LogSystem.Flush();
			ForceClose = true;
		}
		SauvePosForm();
		ULog.AppLog.LogSystem.OpenAuditNF525(new AuditNF525Forwarder(null));
		CurrentUser.ConfortParams = new UtilisateurParam("localuser-none");
		BeginInvoke(new ThreadStart(delegate
		{
			PlugInManager.Attrib(null, null);
			ObnoTor.PluginMenuEntry.SecurityRecurCheckMenuItem(mainPolaris.MenuItems, null, null);
			DisplayTitleName();
			_No_ProfileCurrent = "";
		}));
	}

	/// <summary>
	/// Acts only for the zero-valued reason and for CompatibilityMode; any other reason returns. It
	/// downloads the archive named after the server's product revision, expands it into update-tmp
	/// next to the assembly, starts the updater and closes the application. Every failure is
	/// wrapped in a FENBEZO_Exception.
	/// </summary>
	private void Replicateur_UpdateNeeded(RepClient.RepStream Replicateur, RepClient.RepStream.UpdateNeededEventArgs Args)
	{
		try
		{
			if (Args.Reason != 0 && Args.Reason != RepStream.UpdateReason.CompatibilityMode)
			{
				return;
			}
			Args.Traitment.Stats[Args.Traitment.Stats.CurrentStepIndex].Title = LoadPack.Translate("Mise à jour du terminal d'accès...");
			Args.Traitment.Stats[Args.Traitment.Stats.CurrentStepIndex].Description = LoadPack.Translate("Le programme a détecté que la version de votre terminal d'accès est trop ancienne et nécessite une mise à jour. Téléchargement en cours...");
			NetworkLayer.Utilitaires.VNWURL vNWURL = new NetworkLayer.Utilitaires.VNWURL();
			// IPv6 addresses are wrapped in brackets so the host can be followed by a port in URL
			// form, for example "[::1]".
			if (Replicateur.RemoteEndPoint.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6)
			{
				vNWURL.Host = "[" + Replicateur.RemoteEndPoint.Address.ToString() + "]";
			}
			else
			{
				vNWURL.Host = Replicateur.RemoteEndPoint.Address.ToString();
			}
			// Convert.ToUInt16 throws for ports above 65535; the outer catch wraps that like any
			// other failure.
			vNWURL.Port = Convert.ToUInt16(Replicateur.Port);
			vNWURL.User = Args.User;
			vNWURL.Password = Args.Password;
			NetworkLayer.Utilitaires.HttpClient.DownloadedFile file = Replicateur.DownloadFile(Args.Traitment, "http://me/updates/polaris_" + Replicateur.CurrentService.ProductRevision + ".zip", Path.GetTempPath(), true, 10);
			string text = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "update-tmp");
			// Any previous update folder is removed first so stale files never mix with the new
			// archive. A missing folder is expected and ignored.
			try
			{
				Directory.Delete(text, recursive: true);
			}
			catch (DirectoryNotFoundException)
			{
			}
			Directory.CreateDirectory(text);
			try
			{
				// Granting rights is best effort; on failure the folder keeps its inherited rights
				// and the update continues.
				OsVersionHelper.AddDirectorySecurity(text, LoadPack.Translate("Tout le monde"), FileSystemRights.Modify | FileSystemRights.DeleteSubdirectoriesAndFiles | FileSystemRights.ChangePermissions, AccessControlType.Allow);
			}
			catch
			{
			}
			using (FileStream inputStream = File.Open(file.Path, FileMode.Open))
			{
				try
				{
					// The reader is given the public key from IOLicence. The downloaded file is
					// deleted in the finally block whether or not expansion succeeds.
					ZipSecurizedArchiveReader zipSecurizedArchiveReader = new ZipSecurizedArchiveReader(inputStream, new RSACryptoServiceProvider[1] { IOLicence.IOLicence.ZALVARENPublicKey });
					try
					{
						Args.Traitment.Logs.Info("Décompression de l'archive «{0}»...", file.ServerFilename);
						zipSecurizedArchiveReader.ExpandTo(text);
					}
					finally
					{
						zipSecurizedArchiveReader.Close();
						File.Delete(file.Path);
					}
				}
				catch (Exception inner)
				{
					// After a failed expansion, the partly filled folder is removed before
					// rethrowing, so the updater never starts on incomplete files.
					try
					{
						Directory.Delete(text, recursive: true);
					}
					catch (DirectoryNotFoundException)
					{
					}
					throw inner;
				}
			}
			// Waits two seconds, abortable through the job, before handing over to the updater.
			Args.Traitment.CancelableSleep(2000);
			if (UpdateFrontEnd(Args.Traitment, text, vNWURL))
			{
				// Closes the link now. The form closes a second later from a separate thread,
				// letting this handler return first.
				Replicateur.Close();
				new Thread(WaitAMomentAndClose).Start();
			}
		}
		catch (Exception inner2)
		{
			throw new FENBEZO_Exception(inner2, 33554598u);
		}
	}

	/// <summary>
	/// Writes the update parameters to an argument file and starts update.exe with it, preferring
	/// the copy in the archive over the one in the program folder. The connection data goes along
	/// so the updater can reach the same server. It returns true once the process starts and
	/// cancels the calling job. Every failure throws with the updater path in the message, so it
	/// never returns false.
	/// </summary>
	private bool UpdateFrontEnd(ProgressTraitment Source, string ArchiveDirectory, NetworkLayer.Utilitaires.VNWURL ActualURL)
	{
		Source.Logs.Info("Lancement de l'installation des mises à jour...");
		RepClient.Utilitaires.UpdateParams updateParams = new RepClient.Utilitaires.UpdateParams();
		// TrimEnd followed by appending the separator gives exactly one trailing separator:
		// "C:\App" and "C:\App\" both become "C:\App\".
		updateParams.WorkingDir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
		updateParams.ExeFullFile = Process.GetCurrentProcess().MainModule.FileName;
		updateParams.ExeMode = RepClient.Utilitaires.UpdateParams.ExecutingMethod.Polaris;
		if (ActualURL != null)
		{
			updateParams.Host = ActualURL.Host;
			updateParams.Port = ActualURL.Port;
			updateParams.User = ActualURL.User;
			updateParams.Password = ActualURL.Password;
		}
		updateParams.Patches.Clear();
		updateParams.Patches.Add(ArchiveDirectory);
		string text = "update.exe";
		string text2 = Path.Combine(ArchiveDirectory, text);
		if (!File.Exists(text2))
		{
			text2 = updateParams.WorkingDir + text;
		}
		try
		{
			ProcessStartInfo processStartInfo = new ProcessStartInfo();
			processStartInfo.FileName = text2;
			try
			{
				processStartInfo.Arguments = "argfile \"" + updateParams.SaveIntoArgsFile() + "\"";
			}
			catch (Exception inner)
			{
				throw new Exception(LoadPack.StringFormat("Erreur à la compilation des paramètres de mise à jour"), inner);
			}
			processStartInfo.Verb = "open";
			processStartInfo.UseShellExecute = false;
			Process.Start(processStartInfo);
			if (Source != null)
			{
				Source.SystemCancel();
			}
			return true;
		}
		catch (Exception inner2)
		{
			throw new Exception(LoadPack.StringFormat("Erreur de lancement de l'utilitaire de mise à jour depuis «{0}» ", text2), inner2);
		}
	}

	/// <summary>
	/// Runs on its own thread: after one second it posts CloseToUpdate to the main window's UI
	/// thread.
	/// </summary>
	private void WaitAMomentAndClose()
	{
		Thread.Sleep(1000);
		((VForm)WindowsManager.Manager.MainWindow).BeginInvoke(new ThreadStart(CloseToUpdate));
	}

	/// <summary>
	/// ForceClose is set first so the Closing handler does its full cleanup, including closing the
	/// link.
	/// </summary>
	private void CloseToUpdate()
	{
		((VForm)WindowsManager.Manager.MainWindow).ForceClose = true;
		((VForm)WindowsManager.Manager.MainWindow).Close();
	}

	/// <summary>
	/// Captures the whole screen and shows it in a support window owned by this form.
	/// </summary>
	private void VForm_SupportGeneralEvent(object sender, EventArgs e)
	{
		SupportForm supportForm = new SupportForm();
		supportForm.PublishImage(Screenshot.GetScreenShot());
		supportForm.Owner = this;
		supportForm.ShowOwned();
	}

	/// <summary>
	/// A capture from the main form takes the whole screen; any other VForm captures only its own
	/// window.
	/// </summary>
	private void VForm_ScreenshotGeneralEvent(object sender, EventArgs e)
	{
		Screenshot screenshot = new Screenshot();
		if (sender == this)
		{
			screenshot.PublishImage(Screenshot.GetScreenShot());
		}
		else
		{
			screenshot.PublishImage(Screenshot.GetWindowShot((VForm)sender));
		}
		screenshot.Owner = this;
		screenshot.ShowOwned();
	}

	/// <summary>
	/// Reapplies plugin options, theme, toolbar and titles. Window positions, rights and title are
	/// redone only when no user is connected or the profile differs from _No_ProfileCurrent. A
	/// parameter reload within the same profile therefore keeps windows where they are. Errors are
	/// logged as critical and not rethrown.
	/// </summary>
	private void ApplyOptions()
	{
		try
		{
			PlugInManager.ApplyOptions(CurrentUser.Params);
			Params.AppliquerTheme();
			Construct_ToolBar();
			PlugInManager.RefreshTitles();
			if (SGBDM.Replicateur == null || SGBDM.Replicateur.CurrentUser == null || _No_ProfileCurrent != SGBDM.Replicateur.CurrentUser.No_Profil)
			{
				((ThemeForm)WindowsManager.Manager.MainWindow).LoadPosForm();
				WindowsManager.Manager.ReloadPosForm();
				if (SGBDM.Replicateur != null && SGBDM.Replicateur.CurrentUser != null)
				{
					_No_ProfileCurrent = SGBDM.Replicateur.CurrentUser.No_Profil;
				}
				ChangedRights(SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentRights);
				DisplayTitleName();
			}
		}
		catch (Exception ex)
		{
			ULog.AppLog.Critical(ex);
		}
	}

	/// <summary>
	/// Loads user parameters for the connected store and profile. It marks them as draft whenever
	/// the service is in isolated or school mode. Failures are rethrown under a translated message.
	/// </summary>
	private void LoadParams(ProgressTraitment Traitment, RepClient.RepStream Replicateur)
	{
		try
		{
			ContexteFrontEnd contexteFrontEnd = new ContexteFrontEnd(Traitment);
			contexteFrontEnd.Logs.LogSystem.ChangeNUR(contexteFrontEnd.NUR);
			CurrentUser.Params = MetierParametre.LoadFromAllMagasinProfil(contexteFrontEnd, Replicateur.CurrentLicence, Params.Set, Replicateur.CurrentService.NoMagasin, Replicateur.CurrentUser.No_Profil);
			CurrentUser.Params.Drafting = Replicateur.CurrentService.IsolatedMode || Replicateur.CurrentService.ModeEcoleCaisse;
		}
		catch (Exception inner)
		{
			throw new Exception(LoadPack.Translate("Erreur au chargement des paramètres utilisateur"), inner);
		}
	}

	/// <summary>
	/// Runs after a successful login and posts its UI work with BeginInvoke. The audit forwarder
	/// and log pipeline start first so later steps are audited. Parameters load before options are
	/// applied, and the previous user's comfort settings are saved before the new user's are read.
	/// Any failure is logged as critical and closes the link.
	/// </summary>
	private void Replicateur_AfterLogin(ProgressTraitment Traitment, RepClient.RepStream Replicateur, RepConnectedUser Infos)
	{
		ForceClose = false;
		try
		{
			ULog.AppLog.LogSystem.OpenAuditNF525(new AuditNF525Forwarder(Replicateur));
			Replicateur.StartLogsPipeline();
			// When the framework check fails and the bundled installer is in the working folder,
			// the user is warned and the installer then runs quietly without restart.
			if (!RepStream.CheckNET4Framework())
			{
				BeginInvoke(new InvokeDelegate(delegate
				{
					if (File.Exists("NDP471-KB4033342-x86-x64-AllOS-ENU.exe") && MessageBox.Show(FindForm(), LoadPack.Translate("Polaris nécessite une mise à jour de Windows. La mise à jour va démarrer maintenant, si une fenêtre vous demandant confirmation apparait, cliquez sur oui."), LoadPack.Translate("Mise à jour de Windows (.NET)"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk) == DialogResult.OK)
					{
						Process.Start("NDP471-KB4033342-x86-x64-AllOS-ENU.exe", "/norestart /q");
					}
				}));
			}
			LoadParams(Traitment, Replicateur);
			MetierDefinitions.LoadBrowseDefinition(new ContexteFrontEnd(Traitment));
			try
			{
				if (CurrentUser.ConfortParams != null)
				{
					CurrentUser.ConfortParams.SauveXml();
				}
			}
			catch (Exception exception)
			{
				ULog.AppLog.Warning(exception, "Erreur à la sauvegarde des paramètres de confort sur la machine locale !");
			}
			try
			{
				// Comfort settings are stored per user name; if reading them fails, defaults
				// overwrite the stored copy.
				CurrentUser.ConfortParams = new UtilisateurParam("netuser-" + Replicateur.CurrentUser.Name);
			}
			catch (Exception exception2)
			{
				ULog.AppLog.Warning(exception2, "Erreur à la lecture des paramètres de confort sur la machine locale, création des paramètres par défaut...");
				CurrentUser.ConfortParams = UtilisateurParam.OverwriteIfError("netuser-" + Replicateur.CurrentUser.Name, true);
			}
			_CheckDbVersion(Traitment);
			BeginInvoke(new InvokeDelegate(ApplyOptions));
			ReloadForcedFilters(Traitment, Infos.No_Profil);
			// The update prompt is considered only for users with system administration rights,
			// and only when the server offers a release newer than the running version.
			if (Replicateur.CurrentService.ReleaseToInstall != "" && Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.CST_SYSTEME_ADMINISTRATION))
			{
				ParamMajPolaris args = null;
				bool flag = false;
				Version version = GestionMiseAJour.GetVersion(Replicateur.CurrentService.ReleaseToInstall);
				if (version != null && version > LoadPack.ProductVersion)
				{
					System.Data.Common.DbConnection connection = SGBDM.ListeConnexions.GetConnection(Traitment, -1);
					try
					{
						// Reads the planned update stored in the database; only the first row is
						// used.
						SQLDirectReader sQLDirectReader = new SQLDirectReader(connection, "SELECT data_value FROM internaldatas WHERE data_name = 'POLARIS_UPDATE'");
						string xml = "";
						sQLDirectReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
						{
							if (SqlDataResult.DataReader.Read())
							{
								xml = SqlDataResult.DataReader.GetString(0);
							}
						};
						sQLDirectReader.Execute(Traitment);
						if (xml != "")
						{
							ParamMajPolaris paramMajPolaris = (args = SerializableXml<ParamMajPolaris>.LoadFromXML(xml));
							// Suppresses the prompt when the planned version is not older than the
							// offered release and one of these holds: the plan targets that same
							// release with no date (DateTime.MaxValue), or with a future date, or
							// the planned version is already installed. Example: offered release
							// R, planned R at a future date, suppressed; planned release older
							// than R, prompt shown.
							if (!(GestionMiseAJour.GetVersion(paramMajPolaris.VersionWanted) < GestionMiseAJour.GetVersion(Replicateur.CurrentService.ReleaseToInstall)) && ((paramMajPolaris.DateWanted == DateTime.MaxValue && paramMajPolaris.VersionWanted == Replicateur.CurrentService.ReleaseToInstall) || (paramMajPolaris.DateWanted > DateTime.UtcNow && paramMajPolaris.VersionWanted == Replicateur.CurrentService.ReleaseToInstall) || GestionMiseAJour.GetVersion(paramMajPolaris.VersionWanted) <= LoadPack.ProductVersion))
							{
								flag = true;
							}
						}
					}
					finally
					{
						// The connection is released in every case, including a failed read or
						// malformed XML.
						SGBDM.ListeConnexions.Delock(connection);
					}
					if (!flag)
					{
						BeginInvoke(new InvokeDelegate(delegate
						{
							new Utilitaires.UpdateWindow(Replicateur.CurrentService.ReleaseToInstall, args).ShowOwned(WindowsManager.Manager.MainWindow);
						}));
					}
				}
			}
			ULog.AppLog.NF525.Audit80_DemarrageApplicatif(CurrentUser.Params.Username);
			// Reopens the sales debits that were closed at disconnect, and only while the link is
			// connected.
			if ((Replicateur.LinkState & RepLinkStatus.Connected) == RepLinkStatus.Connected)
			{
				MetierJourneeVente.ReConnexteDebitAll();
			}
			BeginInvoke(new ThreadStart(delegate
			{
				// Creating the list enables move counting for the timer1 debounce from this login
				// on.
				_resize = new List<int>();
				webUser1.Refresh();
			}));
		}
		catch (Exception ex)
		{
			ULog.AppLog.Critical(ex);
			SGBDM.Replicateur.Close();
		}
	}

	/// <summary>
	/// Applies the profile's forced data filters and rebuilds the store list, then refreshes the
	/// cached store name on the UI thread. Single quotes in the profile number are doubled to keep
	/// it inside the SQL string literal, and a null profile gives an empty literal. Errors are
	/// wrapped in a FENBEZO_Exception.
	/// </summary>
	private void ReloadForcedFilters(ProgressTraitment traitment, string noProfil)
	{
		try
		{
			SQLDirectReader sQLDirectReader = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT datafilters FROM profil WHERE no_profil = '" + (noProfil ?? "").Replace("'", "''") + "'");
			sQLDirectReader.DatasTraitment += ProfilReading;
			sQLDirectReader.Execute(traitment, this);
			SGBDM.Magasins = InfosMagasin.CreateFromBase(traitment, SGBDM.ListeConnexions, new ExtractionWindow.FrontEndFilterComponent());
			BeginInvoke(new ThreadStart(RefreshMag));
		}
		catch (Exception ex)
		{
			throw new FENBEZO_Exception(ex, 33554606u);
		}
	}

	/// <summary>
	/// Any lookup failure, such as a missing store list or no connected service, leaves an empty
	/// name instead of throwing.
	/// </summary>
	private void RefreshMag()
	{
		try
		{
			_cacheMagName = SGBDM.Magasins.GetByNoSafe(SGBDM.Replicateur.CurrentService.NoMagasin).Libelle.Trim().ToUpper();
		}
		catch
		{
			_cacheMagName = "";
		}
	}

	/// <summary>
	/// Keeps the value of the last row read. With no row or a null column, an empty filter set is
	/// applied.
	/// </summary>
	private void ProfilReading(SQLDirectReader Reader, SQLReaderResult ReaderResult)
	{
		string xmlFilters = "";
		while (ReaderResult.DataReader.Read())
		{
			xmlFilters = ReaderResult.DataReader.GetString(0);
			if (xmlFilters == null)
			{
				xmlFilters = "";
			}
		}
		ExtractionWindow.FrontEndFilterComponent.ApplySessionForcedDataFilters(new ExtractionWindow.FrontEndFilterComponent(), xmlFilters);
	}

	/// <summary>
	/// Matches argument keys without regard to case but keeps each value's case. Unless multiopen
	/// is given, it then takes a named semaphore derived from an MD5 hex of the executable path,
	/// domain and user name. Each user can thus run one copy per executable; a second copy waits 10
	/// ms and exits. The semaphore is released when the message loop ends.
	/// </summary>
	[STAThread]
	private static void Main(string[] args)
	{
		Semaphore semaphore = null;
		bool flag = false;
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(defaultValue: false);
		ULog.AppLog.LogSystem.Init(null, LogLevel.LOG_NOTICE);
		try
		{
			if (args.Length != 0)
			{
				string[] array = args;
				for (int i = 0; i < array.Length; i++)
				{
					try
					{
						// Lower-casing is used only for matching the key; values are read from the
						// original argument.
						string text = array[i].ToLower();
						if (text == "nosplash")
						{
							_DoSplash = false;
						}
						else if (text.StartsWith("host="))
						{
							if (_AutoConnectURL == null)
							{
								_AutoConnectURL = new NetworkLayer.Utilitaires.VNWURL();
							}
							// Splitting with a limit of two keeps any '=' inside the value:
							// "host=a=b" gives "a=b".
							_AutoConnectURL.Host = array[i].Split(new char[] { '=' }, 2)[1].Trim();
						}
						else if (text.StartsWith("user="))
						{
							if (_AutoConnectURL == null)
							{
								_AutoConnectURL = new NetworkLayer.Utilitaires.VNWURL();
							}
							_AutoConnectURL.User = array[i].Split(new char[] { '=' }, 2)[1].Trim();
						}
						else if (text.StartsWith("port="))
						{
							if (_AutoConnectURL == null)
							{
								_AutoConnectURL = new NetworkLayer.Utilitaires.VNWURL();
							}
							// A non-numeric or out-of-range port throws here, and the per-argument
							// catch skips only that argument.
							_AutoConnectURL.Port = Convert.ToUInt16(array[i].Split(new char[] { '=' }, 2)[1].Trim());
						}
						else if (text.StartsWith("pass="))
						{
							if (_AutoConnectURL == null)
							{
								_AutoConnectURL = new NetworkLayer.Utilitaires.VNWURL();
							}
							_AutoConnectURL.Password = array[i].Split(new char[] { '=' }, 2)[1].Trim();
						}
						else if (text.StartsWith("multiopen"))
						{
							flag = true;
						}
					}
					catch
					{
					}
				}
			}
			if (_AutoConnectURL != null && (_AutoConnectURL.Host == null || _AutoConnectURL.Host == "" || _AutoConnectURL.User == null || _AutoConnectURL.User == "" || _AutoConnectURL.Password == null || _AutoConnectURL.Password == ""))
			{
				_AutoConnectURL = null;
			}
			if (!flag)
			{
				Process currentProcess = Process.GetCurrentProcess();
				semaphore = new Semaphore(1, 1, Md5Hash.HexaHash(Encoding.UTF8.GetBytes("polaris_" + currentProcess.MainModule.FileName + Environment.UserDomainName + Environment.UserName)));
				if (!semaphore.WaitOne(10))
				{
					// Set to null so the finally block does not release a slot this process never
					// took.
					semaphore = null;
					return;
				}
			}
			formPolaris formPolaris = new formPolaris();
			if (formPolaris.Started)
			{
				Application.Run(formPolaris);
			}
		}
		catch (Exception ex)
		{
			ULog.AppLog.Critical(ex);
		}
		finally
		{
			semaphore?.Release();
		}
	}

	/// <summary>
	/// Paints all indicators as disconnected, applies the log settings and checks prerequisites. A
	/// FENBEZO_Exception from the check closes the link and the form; other errors are only logged
	/// as warnings.
	/// </summary>
	private void formPolaris_Load(object sender, EventArgs e)
	{
		try
		{
			Handle_LinkQuality(SGBDM.Replicateur, RepLinkStatus.Disconnected);
			Handle_LinkConnection(SGBDM.Replicateur, RepLinkStatus.Disconnected);
			Handle_LinkAuthentification(SGBDM.Replicateur, RepLinkStatus.Disconnected);
			UpdateLogsLayer();
			ULog.AppLog.Info("Démarrage {0} ...", LoadPack.ProductName);
			try
			{
				RepClient.RepStream.CheckPreRequisite();
			}
			catch (FENBEZO_Exception ex)
			{
				ULog.AppLog.Critical(ex, "Erreur à la vérification des prérequis !");
				SGBDM.Replicateur.Close();
				Close();
			}
			catch (Exception exception)
			{
				ULog.AppLog.Warning(exception, "Erreur à la vérification des prérequis !");
			}
		}
		catch (Exception ex2)
		{
			ULog.AppLog.Critical(ex2, "Erreur au démarrage");
		}
	}

	/// <summary>
	/// Cleanup runs only when ForceClose is set. It cancels and ends the current GestionAfficheur
	/// job, saves and releases window positions and comfort settings, and closes the link with
	/// errors ignored.
	/// </summary>
	private void formPolaris_Closing(object sender, CancelEventArgs e)
	{
		if (!ForceClose)
		{
			return;
		}
		GestionAfficheur.AfficheurEnCours.SystemCancel();
		GestionAfficheur.AfficheurEnCours.EndExecute();
		if (CurrentUser.ConfortParams != null)
		{
			SauvePosForm();
			CurrentUser.ConfortParams.SauveXml();
			CurrentUser.ConfortParams = null;
		}
		try
		{
			SGBDM.Replicateur.Close();
		}
		catch
		{
		}
	}

	/// <summary>
	/// Log hook for every line, called on any thread. Error lines and lines marked Propagate are
	/// queued to the server. With window logging on, lines also go to LogWindow. Lines at
	/// LOG_WARNING or above in enum order, except LOG_ERROR, open a modal ErrorWindow. Work posted
	/// with BeginInvoke rechecks ForceClose when it runs, since closing may have begun in between.
	/// </summary>
	private void __LogsCallback(LogLine logLine)
	{
		if (ForceClose)
		{
			return;
		}
		if (logLine.Level == LogLevel.LOG_ERROR || logLine.Log.Propagate)
		{
			SGBDM.Replicateur.QueueLogs(logLine.LogLineEncoded);
		}
		if (_LogsIntoWin)
		{
			if (Thread.CurrentThread == __GraphicThread)
			{
				if (!ForceClose)
				{
					LogWindow.Log(logLine);
				}
			}
			else
			{
				BeginInvoke(new ThreadStart(delegate
				{
					if (!ForceClose)
					{
						LogWindow.Log(logLine);
					}
				}));
			}
		}
		if (logLine.Level == LogLevel.LOG_ERROR || logLine.Level < LogLevel.LOG_WARNING)
		{
			return;
		}
		if (Thread.CurrentThread == __GraphicThread)
		{
			if (!ForceClose)
			{
				new ErrorWindow
				{
					Line = logLine
				}.ShowDialog();
			}
		}
		else
		{
			BeginInvoke(new ThreadStart(delegate
			{
				if (!ForceClose)
				{
					new ErrorWindow
					{
						Line = logLine
					}.ShowDialog();
				}
			}));
		}
	}

	/// <summary>
	/// Reapplies the log settings from the current parameters: debug mode, window logging, and disk
	/// logging into a path that defaults to a logs folder under the current directory. Passing null
	/// to Init turns disk logging off. An Init failure is logged, not rethrown.
	/// </summary>
	public void UpdateLogsLayer()
	{
		ULog.AppLog.LogSystem.DebugMode = CurrentUser.Params.GetBool("ParamsVegaLogsDebug");
		string text = CurrentUser.Params.GetString("ParamsVegaLogsDiskFilename");
		if (text == "" || text == null)
		{
			text = Environment.CurrentDirectory + Path.DirectorySeparatorChar + "logs";
		}
		_LogsIntoWin = CurrentUser.Params.GetBool("ParamsVegaLogsIntoWindows");
		ULog.AppLog.LogSystem.LogsCallback = __LogsCallback;
		try
		{
			ULog.AppLog.LogSystem.Init(CurrentUser.Params.GetBool("ParamsVegaLogsIntoDisk") ? text : null);
		}
		catch (Exception exception)
		{
			ULog.AppLog.Error(exception, "Erreur à l'enregistrement des journaux sur {0}", text);
		}
	}

	/// <summary>
	/// Shows the server certificate in the system certificate dialog when one is known.
	/// </summary>
	private void DiodeRepSecure_DoubleClick(object sender, EventArgs e)
	{
		if (SGBDM.Replicateur != null && SGBDM.Replicateur.ServiceCertificate != null)
		{
			X509Certificate2UI.DisplayCertificate(SGBDM.Replicateur.ServiceCertificate);
		}
	}

	/// <summary>
	/// The first tick closes the splash and switches to the 30-second interval. While
	/// authenticated, each tick starts a ping job unless one is still running. It also closes the
	/// link once the user has been idle for at least IdleMaxTime minutes, unless IdleMaxTime is 0
	/// or the link's idle-check suspension counter is non-zero. Example: IdleMaxTime 15 and 16 idle
	/// minutes close the link.
	/// </summary>
	private void timerRepAntiTimeOut_Tick(object sender, EventArgs e)
	{
		if (_splashWindows != null)
		{
			_splashWindows.Close();
			_splashWindows = null;
			timerRepAntiTimeOut.Interval = 30000;
		}
		RepClient.RepStream replicateur = SGBDM.Replicateur;
		if (replicateur != null && (replicateur.LinkState & RepLinkStatus.Authentificated) > RepLinkStatus.Disconnected)
		{
			TimeSpan userInactivity = ComputerShutterDown.GetUserInactivity();
			if (!_requestingPING)
			{
				_requestingPING = true;
				// QuietTime is IdleMaxTime converted to milliseconds: 15 minutes gives 900000.
				DesignProgress.Traitment traitment = new DesignProgress.Traitment(LoadPack.Translate("Notification d'utilisation"))
				{
					QuietTime = 60000 * CurrentUser.Params.LocalComportement.IdleMaxTime
				};
				traitment.TraitmentProc += PingTraitment_TraitmentProc;
				traitment.TraitmentComplete += PingTraitment_TraitmentComplete;
				traitment.BeginExecute(this);
			}
			if (CurrentUser.Params.LocalComportement.IdleMaxTime > 0 && userInactivity.TotalMinutes >= (double)CurrentUser.Params.LocalComportement.IdleMaxTime && replicateur.ShouldSuspendIdleCheckCounter == 0)
			{
				replicateur.Close(RepBrokeReason.Inactivty);
			}
		}
	}

	/// <summary>
	/// Send failures are ignored; the completion handler clears the in-flight flag either way.
	/// </summary>
	private void PingTraitment_TraitmentProc(DesignProgress.Traitment Source, ProgressStats Stats)
	{
		try
		{
			SGBDM.Replicateur.Send(Source, "PING");
		}
		catch
		{
		}
	}

	private void PingTraitment_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
	{
		_requestingPING = false;
	}

	/// <summary>
	/// Opens the connection window modelessly, owned by this form.
	/// </summary>
	private void vButtonSession_Click(object sender, EventArgs e)
	{
		ConnectionUtilisateur connectionUtilisateur = new ConnectionUtilisateur(this);
		AddOwnedForm(connectionUtilisateur);
		connectionUtilisateur.Show();
	}

	/// <summary>
	/// On first display, installs the runtime redistributable when neither registry marker shows
	/// it. The runtime counts as present if the Installed value is 1 under the key for the process
	/// bitness, or if the additional runtime's UpdateVersion has 14 as its major part. It then
	/// connects using command-line settings first, then the saved auto-connect parameters, and
	/// otherwise shows the connection window.
	/// </summary>
	private void formPolaris_Shown(object sender, EventArgs e)
	{
		string text = "SOFTWARE\\Microsoft\\VisualStudio\\14.0\\VC\\Runtimes\\";
		string arguments = "";
		// IntPtr.Size is 8 in a 64-bit process, which selects the x64 key and installer.
		if (IntPtr.Size == 8)
		{
			text += "x64";
			arguments = ".\\Firefox64\\vc_redist.x64.exe";
		}
		else
		{
			text += "x86";
			arguments = ".\\Firefox\\vc_redist.x86.exe";
		}
		RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(text);
		object obj = null;
		if (registryKey != null)
		{
			obj = registryKey.GetValue("Installed");
		}
		text = "SOFTWARE\\Microsoft\\DevDiv\\vc\\Servicing\\14.0\\RuntimeAdditional\\";
		RegistryKey registryKey2 = Registry.LocalMachine.OpenSubKey(text);
		object value = null;
		bool flag = true;
		if (registryKey2 != null)
		{
			value = registryKey2.GetValue("UpdateVersion");
			if (value != null)
			{
				// Only the part before the first dot is compared, so any UpdateVersion whose major
				// part is 14 counts as present.
				flag = Convert.ToString(value).Split('.')[0] != "14";
			}
		}
		registryKey?.Close();
		registryKey2?.Close();
		if ((obj == null || Convert.ToInt32(obj) != 1) && flag)
		{
			MessageBox.Show(FindForm(), "Il manque un composant sur votre machine. Le programme va l'installer\nSi nécessaire, cliquer sur le BOUCLIER dans la barre de tâche et sur \"OUI\"", "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			Process process = new Process();
			ProcessStartInfo processStartInfo = new ProcessStartInfo();
			processStartInfo.FileName = arguments;
			processStartInfo.UseShellExecute = false;
			processStartInfo.CreateNoWindow = true;
			processStartInfo.WindowStyle = ProcessWindowStyle.Maximized;
			processStartInfo.Arguments = "/q";
			process.StartInfo = processStartInfo;
			process.Start();
			// Blocks the UI thread until the silent installer exits, so connecting starts only
			// afterwards.
			process.WaitForExit();
		}
		if (_AutoConnectURL != null)
		{
			int num = 3000;
			// A port of 0, meaning none was given, falls back to 3000.
			if (_AutoConnectURL.Port > 0)
			{
				num = _AutoConnectURL.Port;
			}
			ConnectionUtilisateur.Connect(this, _AutoConnectURL.Host, num, _AutoConnectURL.User, _AutoConnectURL.Password);
		}
		else if (CurrentUser.Params.GetBool("ParamsAutoConnect"))
		{
			// The profile name is lower-cased. A non-numeric or out-of-range saved port makes
			// Convert.ToUInt16 throw.
			ConnectionUtilisateur.Connect(this, CurrentUser.Params.GetString("ParamsRepLinkHost"), Convert.ToUInt16(CurrentUser.Params.GetString("ParamsRepLinkPort")), CurrentUser.Params.GetString("ParamsAutoConnectProfil").ToLower(), CurrentUser.Params.GetString("ParamsAutoConnectPassword"));
		}
		else
		{
			new ConnectionUtilisateur().ShowOwned(this);
		}
	}

	/// <summary>
	/// When the database is older than required and its host is this machine, downloads the latest
	/// PostgreSQL setup into the current directory as a background job, unless a file of that name
	/// is already there. Errors are ignored and it returns false on every path.
	/// </summary>
	private bool _CheckDbVersion(ProgressTraitment Traitment)
	{
		if (SGBDM.ListeConnexions.Version_Actuelle < SGBDM.ListeConnexions.Version_A_Avoir && NetworkLayer.Comm.VNWNetworks.IsLocalMachine(SGBDM.ListeConnexions.DbURL.Host))
		{
			try
			{
				HttpFileInfos httpFileInfos = NetworkLayer.Utilitaires.HttpClient.GetFileInfos(PostgreSqlDownloader.GetDownloadUrl());
				if (!File.Exists(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + httpFileInfos.FileName))
				{
					DesignProgress.Traitment downloadTrait = new DesignProgress.Traitment();
					downloadTrait.OnDo(delegate
					{
						PostgreSqlDownloader.DownloadLastPostgreSqlSetup(downloadTrait, Directory.GetCurrentDirectory());
					});
					downloadTrait.BeginExecute(FindForm());
					return false;
				}
			}
			catch
			{
			}
		}
		return false;
	}

	/// <summary>
	/// Double-clicking the tray icon toggles the main window's visibility.
	/// </summary>
	private void mainNotifyIcon_DoubleClick(object sender, EventArgs e)
	{
		Visible = !Visible;
	}

	/// <summary>
	/// Rebuilds the tray menu from the plugins each time it opens and filters it against the
	/// current licence and rights.
	/// </summary>
	private void ContextMenu_Popup(object sender, EventArgs e)
	{
		RepClient.RepStream replicateur = SGBDM.Replicateur;
		ObnoTor.PluginMenuEntry.GetGeneralContextMenu(PlugInManager, mainNotifyIcon.ContextMenu.MenuItems);
		ObnoTor.PluginMenuEntry.SecurityRecurCheckMenuItem(mainNotifyIcon.ContextMenu.MenuItems, replicateur.CurrentLicence, replicateur.CurrentRights);
	}

	public void EnableNotify(bool Enable)
	{
		mainNotifyIcon.Visible = Enable;
	}

	/// <summary>
	/// Alternates every second by comparing the current secure-diode image with the red one by
	/// reference.
	/// </summary>
	private void timerIsolationMode_Tick(object sender, EventArgs e)
	{
		if (DiodeRepSecure.Image == _DiodeRepIsolation)
		{
			DiodeRepSecure.Image = _DiodeRepSecureImg;
			DiodeRepLink.Image = _DiodeRepLinkImg;
		}
		else
		{
			DiodeRepSecure.Image = _DiodeRepIsolation;
			DiodeRepLink.Image = _DiodeRepIsolation;
		}
	}

	/// <summary>
	/// Skipped while the window is minimised.
	/// </summary>
	private void formPolaris_Resize(object sender, EventArgs e)
	{
		if (WindowState != FormWindowState.Minimized)
		{
			ResizeWithToolBar();
		}
	}

	/// <summary>
	/// Each move records a notice and restarts timer1, so a drag gives one tick a second after the
	/// last move.
	/// </summary>
	private void formPolaris_Move(object sender, EventArgs e)
	{
		_resize?.Add(1);
		timer1.Stop();
		timer1.Start();
	}

	private void formPolaris_FormClosed(object sender, FormClosedEventArgs e)
	{
	}

	/// <summary>
	/// Accepts only absolute http or https URLs, so other schemes are never handed to the shell.
	/// </summary>
	private static bool IsWebUrl(string url)
	{
		return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
	}

	/// <summary>
	/// Handles commands embedded in page links. A "?ta=" suffix carries URL-encoded JSON naming an
	/// action, which is run before the navigation is cancelled. A "?url=" suffix opens its target
	/// in the default browser when it is an http or https address. Any error is swallowed.
	/// </summary>
	private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
	{
		try
		{
			int num = e.Url.AbsoluteUri.IndexOf("?ta=");
			if (num >= 0)
			{
				// The JSON starts 4 characters after the marker's index, just past "?ta=".
				ConnecteurWebFrom.DataCommandeUI dataCommandeUI = SerializableJSON<ConnecteurWebFrom.DataCommandeUI>.LoadFromJSON(HttpUtility.UrlDecode(e.Url.AbsoluteUri.Substring(num + 4)));
				switch (dataCommandeUI.Action)
				{
					case "societe":
						// The first reference of the command names the record to edit.
						AppelModification("BaseSetup.ParamSocietesModif,BaseSetup", dataCommandeUI.ActionRef[0]);
						break;
					case "mail":
						AppelModification("BaseSetup.ParamMail,BaseSetup", "");
						break;
					case "postegres":
						{
							// The database upgrade tool starts only after the user confirms;
							// Cancel returns at once.
							Process process = new Process();
							process.StartInfo = new ProcessStartInfo("upgrade_db.exe");
							process.StartInfo.UseShellExecute = true;
							if (MessageBox.Show(FindForm(), LoadPack.Translate("La mise à niveau de Postgres va commencer.\nSuivez les instructions.\nN'éteignez pas l'ordinateur."), LoadPack.Translate("Mise à jour de Postgres"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
							{
								return;
							}
							process.Start();
							break;
						}
					case "QrCode":
						{
							Utilitaires.QrCode qrCode = new Utilitaires.QrCode();
							qrCode.ShowOwned();
							break;
						}
				}
				e.Cancel = true;
			}
			num = e.Url.AbsoluteUri.IndexOf("?url=");
			if (num >= 0)
			{
				// The target is everything after the marker, 5 characters past its index.
				string target = e.Url.AbsoluteUri.Substring(num + 5);
				if (IsWebUrl(target))
				{
					Process.Start(target);
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Creates the editing template named by an assembly-qualified type name and opens its record
	/// window, owned by this form. A window closed with OK refreshes the dashboard. A type that
	/// resolves but is not a record template returns silently; an unresolvable name throws, and the
	/// navigation handlers catch that.
	/// </summary>
	private void AppelModification(string Template, string reference, object Context = null)
	{
		if (!(Activator.CreateInstance(Type.GetType(Template)) is Listes.IBrowseRecordFormTemplate iBrowseRecordFormTemplate))
		{
			return;
		}
		VForm Window = iBrowseRecordFormTemplate.CreateRecordWindow(FindForm());
		Window.Owner = FindForm();
		Window.ApresParentReactive += delegate
		{
			if (Window.DialogResult == DialogResult.OK)
			{
				webUser1.Refresh();
			}
		};
		if (Context != null)
		{
			iBrowseRecordFormTemplate.SetBrowseContext(Context);
		}
		iBrowseRecordFormTemplate.LoadData(reference, false, "");
	}

	/// <summary>
	/// Ends a debounce period: stops the timer and clears the pending notices unless StopNavi is
	/// set.
	/// </summary>
	private void timer1_Tick(object sender, EventArgs e)
	{
		timer1.Stop();
		if (!StopNavi && _resize != null && _resize.Count > 0)
		{
			_resize.Clear();
		}
	}

	/// <summary>
	/// Clears StopNavi once a page has finished loading.
	/// </summary>
	private void webBrowser1_DocumentCompleted(object sender, EventArgs e)
	{
		StopNavi = false;
	}

	/// <summary>
	/// Same command handling as webBrowser1_Navigating, applied to the WebView2 navigation event,
	/// whose Uri is already a string.
	/// </summary>
	private void webUser1_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
	{
		try
		{
			int num = e.Uri.IndexOf("?ta=");
			if (num >= 0)
			{
				ConnecteurWebFrom.DataCommandeUI dataCommandeUI = SerializableJSON<ConnecteurWebFrom.DataCommandeUI>.LoadFromJSON(HttpUtility.UrlDecode(e.Uri.Substring(num + 4)));
				switch (dataCommandeUI.Action)
				{
					case "societe":
						AppelModification("BaseSetup.ParamSocietesModif,BaseSetup", dataCommandeUI.ActionRef[0]);
						break;
					case "mail":
						AppelModification("BaseSetup.ParamMail,BaseSetup", "");
						break;
					case "postegres":
						{
							Process process = new Process();
							process.StartInfo = new ProcessStartInfo("upgrade_db.exe");
							process.StartInfo.UseShellExecute = true;
							if (MessageBox.Show(FindForm(), LoadPack.Translate("La mise à niveau de Postgres va commencer.\nSuivez les instructions.\nN'éteignez pas l'ordinateur."), LoadPack.Translate("Mise à jour de Postgres"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.Cancel)
							{
								return;
							}
							process.Start();
							break;
						}
					case "QrCode":
						{
							Utilitaires.QrCode qrCode = new Utilitaires.QrCode();
							qrCode.ShowOwned();
							break;
						}
				}
				e.Cancel = true;
			}
			num = e.Uri.IndexOf("?url=");
			if (num >= 0)
			{
				string target = e.Uri.Substring(num + 5);
				if (IsWebUrl(target))
				{
					Process.Start(target);
				}
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Disposes the designer-created components before the base form.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Designer layout: a toolbar panel docked at the top with the connection group anchored right,
	/// and the dashboard web view filling the rest. It also sets up the timers (anti-timeout at 5
	/// s; blink, parameter and move debounce at 1 s) and hooks the form events.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Polaris.formPolaris));
		this.mainPolaris = new VegaControl.VMainMenu();
		this.imageList1 = new System.Windows.Forms.ImageList(this.components);
		this.vmMenuItem1 = new VegaControl.VMMenuItem();
		this.vmMenuItem2 = new VegaControl.VMMenuItem();
		this.vmMenuItem3 = new VegaControl.VMMenuItem();
		this.vContextMenu1 = new VegaControl.VContextMenu();
		this.vMenuItem2 = new VegaControl.VMenuItem();
		this.vMenuItem3 = new VegaControl.VMenuItem();
		this.vMenuItem4 = new VegaControl.VMenuItem();
		this.timerRepAntiTimeOut = new System.Windows.Forms.Timer(this.components);
		this.mainNotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
		this.timerIsolationMode = new System.Windows.Forms.Timer(this.components);
		this.vParamLecture = new VegaControl.VTimer();
		this.panel1 = new VegaControl.VPanel();
		this.vGroupConnect = new VegaControl.VGroupBox();
		this.DiodeRepSecure = new VegaControl.VPictureBox();
		this.DiodeRepLink = new VegaControl.VPictureBox();
		this.vButtonSession = new VegaControl.VButton();
		this.toolStripBox = new VegaControl.VToolStrip();
		this.timer1 = new System.Windows.Forms.Timer(this.components);
		this.webUser1 = new WebView.WebUser();
		this.panel1.SuspendLayout();
		this.vGroupConnect.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)this.DiodeRepSecure).BeginInit();
		((System.ComponentModel.ISupportInitialize)this.DiodeRepLink).BeginInit();
		base.SuspendLayout();
		this.mainPolaris.ColorBar = System.Drawing.SystemColors.Highlight;
		this.mainPolaris.IconMenu = this.imageList1;
		this.imageList1.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject("imageList1.ImageStream");
		this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
		this.imageList1.Images.SetKeyName(0, "");
		this.imageList1.Images.SetKeyName(1, "");
		this.imageList1.Images.SetKeyName(2, "");
		this.vmMenuItem1.Image = null;
		this.vmMenuItem1.ImageFromIconPack = null;
		this.vmMenuItem1.Index = -1;
		this.vmMenuItem1.OwnerDraw = true;
		this.vmMenuItem1.Text = "&Informations de connexion";
		this.vmMenuItem2.Image = null;
		this.vmMenuItem2.ImageFromIconPack = null;
		this.vmMenuItem2.Index = -1;
		this.vmMenuItem2.OwnerDraw = true;
		this.vmMenuItem2.Text = "-";
		this.vmMenuItem3.Image = null;
		this.vmMenuItem3.ImageFromIconPack = null;
		this.vmMenuItem3.Index = -1;
		this.vmMenuItem3.OwnerDraw = true;
		this.vmMenuItem3.Text = "-";
		this.vContextMenu1.ColorBar = System.Drawing.SystemColors.Highlight;
		this.vContextMenu1.IconMenu = null;
		this.vContextMenu1.MenuItems.AddRange(new VegaControl.VMenuItem[3] { this.vMenuItem2, this.vMenuItem3, this.vMenuItem4 });
		this.vMenuItem2.Image = null;
		this.vMenuItem2.ImageFromIconPack = null;
		this.vMenuItem2.Index = 0;
		this.vMenuItem2.OwnerDraw = true;
		this.vMenuItem2.Text = "vMenuItem2";
		this.vMenuItem3.Image = null;
		this.vMenuItem3.ImageFromIconPack = null;
		this.vMenuItem3.Index = 1;
		this.vMenuItem3.OwnerDraw = true;
		this.vMenuItem3.Text = "vMenuItem3";
		this.vMenuItem4.Image = null;
		this.vMenuItem4.ImageFromIconPack = null;
		this.vMenuItem4.Index = 2;
		this.vMenuItem4.OwnerDraw = true;
		this.vMenuItem4.Text = "vMenuItem4";
		this.timerRepAntiTimeOut.Enabled = true;
		this.timerRepAntiTimeOut.Interval = 5000;
		this.timerRepAntiTimeOut.Tick += new System.EventHandler(timerRepAntiTimeOut_Tick);
		this.mainNotifyIcon.Icon = (System.Drawing.Icon)resources.GetObject("mainNotifyIcon.Icon");
		this.mainNotifyIcon.Text = "Polaris";
		this.mainNotifyIcon.DoubleClick += new System.EventHandler(mainNotifyIcon_DoubleClick);
		this.timerIsolationMode.Interval = 1000;
		this.timerIsolationMode.Tick += new System.EventHandler(timerIsolationMode_Tick);
		this.vParamLecture.Interval = 1000;
		this.vParamLecture.Tick += new System.EventHandler(vparamLecture_Tick);
		this.panel1.BackColor = System.Drawing.SystemColors.Control;
		this.panel1.Controls.Add(this.vGroupConnect);
		this.panel1.Controls.Add(this.toolStripBox);
		this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
		this.panel1.Location = new System.Drawing.Point(2, 2);
		this.panel1.Name = "panel1";
		this.panel1.Size = new System.Drawing.Size(1002, 57);
		this.panel1.TabIndex = 0;
		this.vToolTip.SetToolTip(this.panel1, "");
		this.vGroupConnect.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.vGroupConnect.BackColor = System.Drawing.SystemColors.Control;
		this.vGroupConnect.Controls.Add(this.DiodeRepSecure);
		this.vGroupConnect.Controls.Add(this.DiodeRepLink);
		this.vGroupConnect.Controls.Add(this.vButtonSession);
		this.vGroupConnect.Location = new System.Drawing.Point(871, 0);
		this.vGroupConnect.Name = "vGroupConnect";
		this.vGroupConnect.Size = new System.Drawing.Size(122, 47);
		this.vGroupConnect.TabIndex = 2;
		this.vGroupConnect.TabStop = false;
		this.vGroupConnect.Text = "Connexion";
		this.vToolTip.SetToolTip(this.vGroupConnect, "");
		this.DiodeRepSecure.BackColor = System.Drawing.SystemColors.Control;
		this.DiodeRepSecure.ImageFromIconPack = null;
		this.DiodeRepSecure.Location = new System.Drawing.Point(44, 13);
		this.DiodeRepSecure.Name = "DiodeRepSecure";
		this.DiodeRepSecure.Size = new System.Drawing.Size(32, 32);
		this.DiodeRepSecure.TabIndex = 5;
		this.DiodeRepSecure.TabStop = false;
		this.vToolTip.SetToolTip(this.DiodeRepSecure, "");
		this.DiodeRepSecure.DoubleClick += new System.EventHandler(DiodeRepSecure_DoubleClick);
		this.DiodeRepLink.BackColor = System.Drawing.SystemColors.Control;
		this.DiodeRepLink.ImageFromIconPack = null;
		this.DiodeRepLink.Location = new System.Drawing.Point(6, 13);
		this.DiodeRepLink.Name = "DiodeRepLink";
		this.DiodeRepLink.Size = new System.Drawing.Size(32, 32);
		this.DiodeRepLink.TabIndex = 0;
		this.DiodeRepLink.TabStop = false;
		this.vToolTip.SetToolTip(this.DiodeRepLink, "");
		this.vButtonSession.BackColor = System.Drawing.SystemColors.Control;
		this.vButtonSession.IconSize = 32;
		this.vButtonSession.ImageFromIconPack = "Ok";
		this.vButtonSession.Location = new System.Drawing.Point(84, 13);
		this.vButtonSession.MultiLineLabel = true;
		this.vButtonSession.Name = "vButtonSession";
		this.vButtonSession.Size = new System.Drawing.Size(32, 32);
		this.vButtonSession.TabIndex = 0;
		this.vToolTip.SetToolTip(this.vButtonSession, "");
		this.vButtonSession.UseVisualStyleBackColor = false;
		this.vButtonSession.Click += new System.EventHandler(vButtonSession_Click);
		this.toolStripBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.toolStripBox.AutoSize = false;
		this.toolStripBox.BackColor = System.Drawing.SystemColors.Control;
		this.toolStripBox.Dock = System.Windows.Forms.DockStyle.None;
		this.toolStripBox.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
		this.toolStripBox.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
		this.toolStripBox.Location = new System.Drawing.Point(0, 0);
		this.toolStripBox.Name = "toolStripBox";
		this.toolStripBox.Size = new System.Drawing.Size(810, 56);
		this.toolStripBox.TabIndex = 0;
		this.toolStripBox.Text = "toolStrip1";
		this.vToolTip.SetToolTip(this.toolStripBox, "");
		this.timer1.Interval = 1000;
		this.timer1.Tick += new System.EventHandler(timer1_Tick);
		this.webUser1.Chemin = null;
		this.webUser1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.webUser1.Location = new System.Drawing.Point(2, 59);
		this.webUser1.Name = "webUser1";
		this.webUser1.NameApp = "dashboard";
		this.webUser1.Size = new System.Drawing.Size(1002, 442);
		this.webUser1.TabIndex = 6;
		this.vToolTip.SetToolTip(this.webUser1, "");
		this.webUser1.NavigationStarting += new System.EventHandler<Microsoft.Web.WebView2.Core.CoreWebView2NavigationStartingEventArgs>(webUser1_NavigationStarting);
		base.BackColor = System.Drawing.SystemColors.Control;
		base.ClientSize = new System.Drawing.Size(1006, 503);
		base.Controls.Add(this.webUser1);
		base.Controls.Add(this.panel1);
		base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
		base.Menu = this.mainPolaris;
		base.MinimumSize = new System.Drawing.Size(800, 500);
		base.Name = "formPolaris";
		this.NomDeSauveGarde = "Fenêtre principal";
		base.ShowInTaskbar = true;
		this.Text = "-";
		this.vToolTip.SetToolTip(this, "");
		base.FormClosed += new System.Windows.Forms.FormClosedEventHandler(formPolaris_FormClosed);
		base.Load += new System.EventHandler(formPolaris_Load);
		base.Shown += new System.EventHandler(formPolaris_Shown);
		base.Move += new System.EventHandler(formPolaris_Move);
		base.Resize += new System.EventHandler(formPolaris_Resize);
		this.panel1.ResumeLayout(false);
		this.vGroupConnect.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)this.DiodeRepSecure).EndInit();
		((System.ComponentModel.ISupportInitialize)this.DiodeRepLink).EndInit();
		base.ResumeLayout(false);
	}

	/// <summary>
	/// Subscribes once, from the constructor. Isolation and school-mode changes share one handler.
	/// Base, definition and table change notices reload the store list, the browse definitions or
	/// the named caches in background jobs, keeping the UI thread free.
	/// </summary>
	private void InitReplicateurLink()
	{
		SGBDM.Replicateur.LinkStatusChange += Replicateur_LinkStatusChange;
		SGBDM.Replicateur.ServiceStateChange += Replicateur_ServiceStateChange;
		SGBDM.Replicateur.CertificateApprove += Replicateur_CertificateApprove;
		SGBDM.Replicateur.IsolationModeChanged += Replicateur_IsolationModeChanged;
		SGBDM.Replicateur.ModeEcoleCaisseChanged += Replicateur_IsolationModeChanged;
		SGBDM.Replicateur.ProgressMessageNotification += Replicateur_ProgressMessageNotification;
		SGBDM.Replicateur.MessageNotification += Replicateur_MessageNotification;
		SGBDM.Replicateur.UserParamsChanged += Replicateur_UserParamsChanged;
		SGBDM.Replicateur.BaseChanged += delegate
		{
			DesignProgress.Traitment traitment = new DesignProgress.Traitment();
			traitment.OnDo(delegate(DesignProgress.Traitment source, ProgressStats data)
			{
				SGBDM.Magasins = InfosMagasin.CreateFromBase(source, SGBDM.ListeConnexions, new ExtractionWindow.FrontEndFilterComponent());
			});
			traitment.BeginExecute(this);
		};
		SGBDM.Replicateur.DefinitionsChanged += delegate
		{
			DesignProgress.Traitment traitment = new DesignProgress.Traitment();
			traitment.OnDo(delegate(DesignProgress.Traitment source, ProgressStats data)
			{
				MetierDefinitions.LoadBrowseDefinition(new ContexteFrontEnd(source));
			});
			traitment.BeginExecute(this);
		};
		SGBDM.Replicateur.TableChanged += delegate(RepClient.RepStream s, IEnumerable<string> tbls)
		{
			new DesignProgress.Traitment("Chargement des caches").OnDo(delegate(DesignProgress.Traitment a, ProgressStats b)
			{
				SGBDM.Caches.Invalidate(new ContexteFrontEnd(a), tbls);
			}).BeginExecute(this);
		};
	}

	/// <summary>
	/// Approves the certificate outright when the connection config asks to ignore or register
	/// certificates; otherwise RepStream.LookValidatedCertificate decides.
	/// </summary>
	private void Replicateur_CertificateApprove(RepClient.RepStream Source, X509Certificate2 Certificate, OpenConfig Config, ref bool Approved)
	{
		if (Config.ignore_certificate || Config.register_certificate)
		{
			Approved = true;
		}
		else
		{
			Approved = RepClient.RepStream.LookValidatedCertificate(Certificate);
		}
	}

	/// <summary>
	/// Arrives off the UI thread; restarting vParamLecture there merges a burst of notices into one
	/// reload.
	/// </summary>
	private void Replicateur_UserParamsChanged(object Source, EventArgs Args)
	{
		BeginInvoke(new ThreadStart(delegate
		{
			vParamLecture.Stop();
			vParamLecture.Start();
		}));
	}

	/// <summary>
	/// Reloads parameters at once on the UI thread. When a profile is connected, it then reloads
	/// forced filters and parameters again in a background job and applies options when that job
	/// completes. Errors in either stage are logged, not rethrown.
	/// </summary>
	private void vparamLecture_Tick(object sender, EventArgs e)
	{
		vParamLecture.Stop();
		try
		{
			RepClient.RepStream currentStream = SGBDM.Replicateur;
			if (currentStream != null)
			{
				LoadParams(new ProgressTraitment(), currentStream);
				RepConnectedUser user = currentStream.CurrentUser;
				if (user != null && user.No_Profil != "")
				{
					DesignProgress.Traitment traitment = new DesignProgress.Traitment();
					traitment.TraitmentProc += delegate(DesignProgress.Traitment src, ProgressStats stats)
					{
						try
						{
							if (user != null && user.No_Profil != "")
							{
								ReloadForcedFilters(src, user.No_Profil);
							}
							LoadParams(traitment, currentStream);
						}
						catch (Exception exception)
						{
							ULog.AppLog.Error(exception);
						}
					};
					traitment.TraitmentComplete += delegate(DesignProgress.Traitment src, Exception Error, ref bool ExceptionHandled)
					{
						ApplyOptions();
					};
					traitment.BeginExecute(FindForm());
				}
			}
		}
		catch (Exception exception2)
		{
			ULog.AppLog.Error(exception2);
		}
	}

	/// <summary>
	/// Posted to the UI thread because the event comes from the link.
	/// </summary>
	private void Replicateur_IsolationModeChanged(RepClient.RepStream Replicateur)
	{
		BeginInvoke(new ThreadStart(Replicateur_IsolationModeChanged_Invoke));
	}

	/// <summary>
	/// Refreshes the title and blinking, the parameters' draft flag and the link tooltip. A failure
	/// while setting the draft flag is ignored.
	/// </summary>
	private void Replicateur_IsolationModeChanged_Invoke()
	{
		DisplayTitleName();
		try
		{
			CurrentUser.Params.Drafting = SGBDM.Replicateur.CurrentService.IsolatedMode || SGBDM.Replicateur.CurrentService.ModeEcoleCaisse;
		}
		catch
		{
		}
		Handle_LinkRepStats(SGBDM.Replicateur, SGBDM.Replicateur.LinkState);
	}

	private void Replicateur_MessageNotification(RepClient.RepStream Source, RepClient.RepStream.MessageNotificationEventArgs Args)
	{
		BeginInvoke(new RepClient.RepStream.MessageNotificationEventHandler(MsgNotice), Source, Args);
	}

	/// <summary>
	/// Empty messages are ignored; others show an alert for AlertDurationSec seconds.
	/// </summary>
	private void MsgNotice(RepClient.RepStream Source, RepClient.RepStream.MessageNotificationEventArgs Args)
	{
		if (Args.Message != "")
		{
			new GeneralAlertWindow("", Args.Message, CurrentUser.Params.LocalComportement.AlertDurationSec);
		}
	}

	/// <summary>
	/// Closes every progress alert and empties the map; used when authentication is lost.
	/// </summary>
	private void CloseAllInProgress()
	{
		lock (_in_progressw)
		{
			foreach (string key in _in_progressw.Keys)
			{
				_in_progressw[key].Close();
			}
			_in_progressw.Clear();
		}
	}

	private void Replicateur_ProgressMessageNotification(RepClient.RepStream Source, RepClient.RepStream.ProgressMessageNotificationEventArgs Args)
	{
		BeginInvoke(new RepClient.RepStream.ProgressMessageNotificationEventHandler(InProgressMsgNotice), Source, Args);
	}

	/// <summary>
	/// Keeps one alert per first message line. A notice below 100 percent creates the alert if
	/// needed, and every notice updates its percentage and text. Above 99 percent the alert is
	/// dropped from the map, but its window keeps the last update. A notice at 100 for an unknown
	/// key does nothing. Example: "Sync\n1/4" at 25 creates the "Sync" alert, and "Sync\n4/4" at
	/// 100 updates it and forgets it.
	/// </summary>
	private void InProgressMsgNotice(RepClient.RepStream Source, RepClient.RepStream.ProgressMessageNotificationEventArgs Args)
	{
		lock (_in_progressw)
		{
			string key = Args.Message.Split("\n".ToCharArray())[0];
			ProgressAlertWindow progressAlertWindow = null;
			if (_in_progressw.ContainsKey(key))
			{
				progressAlertWindow = _in_progressw[key];
			}
			if (progressAlertWindow == null && Args.Progression < 100)
			{
				progressAlertWindow = new ProgressAlertWindow(Args.Message);
				_in_progressw.Add(key, progressAlertWindow);
			}
			if (progressAlertWindow != null)
			{
				progressAlertWindow.PercentMade = Args.Progression;
				progressAlertWindow.ChangeMsg(Args.Message);
				if (progressAlertWindow.PercentMade > 99)
				{
					_in_progressw.Remove(key);
				}
			}
		}
	}

	/// <summary>
	/// A null link clears rights as for a disconnected session.
	/// </summary>
	private void Replicateur_RightsChanged(RepClient.RepStream Replicateur)
	{
		if (Replicateur != null)
		{
			ChangedRights(Replicateur.CurrentLicence, Replicateur.CurrentRights);
		}
		else
		{
			ChangedRights(null, null);
		}
	}

	/// <summary>
	/// Applies licence and rights to the plugins, the main menu and every managed window with its
	/// owned windows, then rebuilds the toolbar. Null arguments apply the not-connected state.
	/// Errors are logged as warnings.
	/// </summary>
	private void ChangedRights(IOLicence.IOLicence CurrentLicence, IOLicence.Rights CurrentRights)
	{
		try
		{
			PlugInManager.Attrib(CurrentLicence, CurrentRights);
			ObnoTor.PluginMenuEntry.SecurityRecurCheckMenuItem(mainPolaris.MenuItems, CurrentLicence, CurrentRights);
			foreach (Form item in WindowsManager.Manager)
			{
				_DroitForm(item, CurrentLicence, CurrentRights);
			}
			Construct_ToolBar();
		}
		catch (Exception exception)
		{
			ULog.AppLog.Warning(exception, "Erreur à l'application des droits à la volée");
		}
	}

	/// <summary>
	/// Recurses through owned forms; a window that is not a VForm is skipped along with the forms
	/// it owns.
	/// </summary>
	private void _DroitForm(Form Form, IOLicence.IOLicence CurrentLicence, IOLicence.Rights CurrentRights)
	{
		if (!(Form is VForm))
		{
			return;
		}
		if (((VForm)Form).MainMenu != null)
		{
			ObnoTor.PluginMenuEntry.SecurityRecurCheckMenuItem(((VForm)Form).MainMenu.MenuItems, CurrentLicence, CurrentRights);
		}
		foreach (Form ownedForm in Form.OwnedForms)
		{
			_DroitForm(ownedForm, CurrentLicence, CurrentRights);
		}
	}

	/// <summary>
	/// Uses synchronous Invoke, so the link's thread waits until the tooltip is updated.
	/// </summary>
	private void Replicateur_ServiceStateChange(RepClient.RepStream Replicateur)
	{
		Invoke(new ThreadStart(delegate
		{
			Handle_LinkRepStats(Replicateur, Replicateur.LinkState);
		}));
	}

	/// <summary>
	/// While closing is forced, it only suspends the current user's windows and resets
	/// _LastLinkStatus, so the next connection is compared against Disconnected. Otherwise, a lost
	/// authentication closes the database connections, drops the database URL and closes the
	/// progress alerts. The UI update then runs synchronously, and errors from Invoke are
	/// swallowed.
	/// </summary>
	private void Replicateur_LinkStatusChange(RepClient.RepStream Replicateur)
	{
		if (ForceClose)
		{
			try
			{
				string Profil = Replicateur.CurrentUser?.Name?.ToLower();
				if (WindowsManager.Manager != null && WindowsManager.Manager.MainWindow != null && !WindowsManager.Manager.MainWindow.IsDisposed && Replicateur.CurrentUser != null)
				{
					WindowsManager.Manager.MainWindow.BeginInvoke(new ThreadStart(delegate
					{
						WindowsManager.Manager.SuspendAllWindows(Profil);
					}));
				}
			}
			catch
			{
			}
			_LastLinkStatus = RepLinkStatus.Disconnected;
			return;
		}
		if ((Replicateur.LinkState & RepLinkStatus.Authentificated) == RepLinkStatus.Disconnected)
		{
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			SGBDM.ListeConnexions.DbURL = null;
			CloseAllInProgress();
		}
		try
		{
			if (!Disposing)
			{
				Invoke(new ThreadStart(UpdateReplicateurThings));
			}
		}
		catch
		{
		}
	}

	/// <summary>
	/// Paints the security diode: grey without a connection, green when the link is certified,
	/// orange otherwise. The tooltip names the certificate issuer when known and mentions a suspect
	/// network when the Intermediate flag is set. Text is joined before translation, so the lookup
	/// receives the full sentence including the issuer line.
	/// </summary>
	private void Handle_LinkQuality(RepClient.RepStream Replicateur, RepLinkStatus Status)
	{
		if (ForceClose)
		{
			return;
		}
		string text = "";
		if ((Status & RepLinkStatus.Connected) == 0)
		{
			text = LoadPack.Translate("Aucune liaison");
			_DiodeRepSecureImg = LoadPack.Images("circle_grey");
			DiodeRepSecure.Image = _DiodeRepSecureImg;
		}
		else
		{
			string text2 = LoadPack.Translate("\nSite distant non authentifié");
			if (Replicateur.ServiceCertificate != null)
			{
				text2 = LoadPack.StringFormat("\nSite distant authentifié par {0}", X509Utils.GetCertIssuerName(Replicateur.ServiceCertificate));
			}
			if ((Status & RepLinkStatus.Certified) > RepLinkStatus.Disconnected)
			{
				_DiodeRepSecureImg = LoadPack.Images("circle_green");
				DiodeRepSecure.Image = _DiodeRepSecureImg;
				if ((Replicateur.LinkState & RepLinkStatus.Intermediate) > RepLinkStatus.Disconnected)
				{
					text = LoadPack.Translate("Liaison sécurisée sur réseau suspect" + text2);
				}
				else
				{
					text = LoadPack.Translate("Liaison sécurisée sur réseau sûr" + text2);
				}
			}
			else
			{
				_DiodeRepSecureImg = LoadPack.Images("circle_orange");
				DiodeRepSecure.Image = _DiodeRepSecureImg;
				if ((Replicateur.LinkState & RepLinkStatus.Intermediate) > RepLinkStatus.Disconnected)
				{
					text = LoadPack.Translate("Liaison non sécurisée sur réseau suspect" + text2);
				}
				else
				{
					text = LoadPack.Translate("Liaison non sécurisée sur réseau sûr" + text2);
				}
			}
		}
		vToolTip.SetToolTip(DiodeRepSecure, text);
	}

	/// <summary>
	/// Sets the link diode to orange when connected and grey otherwise; Handle_LinkRepStats
	/// repaints it green or blue once authenticated.
	/// </summary>
	private void Handle_LinkConnection(RepClient.RepStream Replicateur, RepLinkStatus Status)
	{
		if (ForceClose)
		{
			return;
		}
		if ((Status & RepLinkStatus.Connected) > 0)
		{
			vToolTip.SetToolTip(DiodeRepLink, LoadPack.Translate("Liaison établie"));
			_DiodeRepLinkImg = LoadPack.Images("circle_orange");
		}
		else
		{
			vToolTip.SetToolTip(DiodeRepLink, LoadPack.Translate("Liaison déconnectée"));
			_DiodeRepLinkImg = LoadPack.Images("circle_grey");
		}
		DiodeRepLink.Image = _DiodeRepLinkImg;
	}

	/// <summary>
	/// While authenticated, normal mode stops blinking and restores theme and diode, and isolated
	/// or school mode starts blinking, sets the theme flag and shows a warning alert. Without
	/// authentication, it clears isolation, stops blinking and shows the not-connected title.
	/// </summary>
	private void DisplayTitleName()
	{
		RepClient.RepStream replicateur = SGBDM.Replicateur;
		if (replicateur != null && replicateur.CurrentService != null && (replicateur.LinkState & RepLinkStatus.Authentificated) > RepLinkStatus.Disconnected)
		{
			ChangeAppTitle(replicateur);
			if (!replicateur.CurrentService.IsolatedMode && !replicateur.CurrentService.ModeEcoleCaisse)
			{
				ThemeForm.Isolation = false;
				ThemeForm.ModeEcole = false;
				timerIsolationMode.Stop();
				Handle_LinkQuality(replicateur, replicateur.LinkState);
				Params.AppliquerTheme();
			}
			else if (replicateur.CurrentService.IsolatedMode)
			{
				timerIsolationMode.Start();
				ThemeForm.Isolation = true;
				new GeneralAlertWindow("", LoadPack.Translate("Votre service est en mode isolé (test). Toutes les actions que vous allez entreprendre peuvent être annulées au retour en mode normal !"), CurrentUser.Params.LocalComportement.AlertDurationSec);
				Params.AppliquerTheme();
			}
			else if (replicateur.CurrentService.ModeEcoleCaisse)
			{
				timerIsolationMode.Start();
				ThemeForm.ModeEcole = true;
				new GeneralAlertWindow("", LoadPack.Translate("Votre service est en mode école. Toutes les ventes que vous allez entreprendre vont être annulées au retour en mode normal !"), CurrentUser.Params.LocalComportement.AlertDurationSec);
				Params.AppliquerTheme();
			}
			return;
		}
		ThemeForm.Isolation = false;
		timerIsolationMode.Stop();
		Handle_LinkQuality(replicateur, replicateur.LinkState);
		ChangeAppTitle(null);
		Params.AppliquerTheme();
	}

	/// <summary>
	/// Sets the panel height to the toolbar size plus 10 pixels, or to 48 for sizes of 32 or less:
	/// 40 gives 50, 24 gives 48. The _resizing flag blocks re-entry while the height changes, and
	/// each call restarts the move debounce.
	/// </summary>
	private void ResizeWithToolBar()
	{
		if (_resizing)
		{
			return;
		}
		_resizing = true;
		try
		{
			// A ToolBarSize that does not convert to an int throws to the caller after the flag is
			// reset.
			int num = Convert.ToInt32(CurrentUser.Params.GetValue("ToolBarSize"));
			int num2 = 10;
			if (num > 32)
			{
				panel1.Height = num + num2;
			}
			else
			{
				panel1.Height = 48;
			}
		}
		finally
		{
			_resizing = false;
		}
		_resize?.Add(1);
		timer1.Stop();
		timer1.Start();
	}

	/// <summary>
	/// Skipped in design mode; otherwise rebuilds the toolbar and plugin titles after the base
	/// update.
	/// </summary>
	public override void UpdateIU(UserConfort UserConfort)
	{
		if (!Params.DesignMode)
		{
			base.UpdateIU(UserConfort);
			Construct_ToolBar();
			PlugInManager.RefreshTitles();
		}
	}

	/// <summary>
	/// Empties the toolbar and, when authenticated, refills it from ToolBarCompo, one plugin id per
	/// line, skipping blank lines. An entry is shown only if it is a plugin menu entry and the user
	/// holds at least one of its needed rights. A failing entry is logged at debug level and
	/// skipped without stopping the rest.
	/// </summary>
	private void Construct_ToolBar()
	{
		if (toolStripBox == null)
		{
			return;
		}
		toolStripBox.Items.Clear();
		try
		{
			SuspendLayout();
			ResizeWithToolBar();
			if ((SGBDM.Replicateur.LinkState & RepLinkStatus.Authentificated) <= RepLinkStatus.Disconnected)
			{
				return;
			}
			int t = Convert.ToInt32(CurrentUser.Params.GetValue("ToolBarSize"));
			string[] array = CurrentUser.Params.GetString("ToolBarCompo").Split(new string[1] { "\n" }, StringSplitOptions.None);
			foreach (string text in array)
			{
				if (!(text != ""))
				{
					continue;
				}
				try
				{
					PlugIns.PluginEntry pluginEntry = PlugInManager.GetPluginEntry(text);
					if (pluginEntry != null && SGBDM.Replicateur.CurrentRights.ContainsAtLeastOne(pluginEntry.NeededRights) && pluginEntry is ObnoTor.PluginMenuEntry)
					{
						VegaControl.VToolStripButton toolStripItem = ((ObnoTor.PluginMenuEntry)pluginEntry).GetToolStripItem(t);
						if (toolStripItem != null)
						{
							toolStripItem.TextImageRelation = TextImageRelation.ImageAboveText;
							toolStripItem.ImageScaling = ToolStripItemImageScaling.None;
							toolStripBox.Items.Add(toolStripItem);
						}
					}
				}
				catch (Exception exception)
				{
					ULog.AppLog.Log(LogLevel.LOG_DEBUG, exception);
				}
			}
		}
		finally
		{
			ResumeLayout();
		}
	}

	/// <summary>
	/// Updates the badge of the toolbar button whose Tag is the given entry; null infos clear the
	/// badge.
	/// </summary>
	private void RefreshToolBarPuces(PlugIns.PluginEntry PlugEntry, PlugIns.PluginEntry.CustomInfosEventArgs Infos)
	{
		foreach (ToolStripItem item in toolStripBox.Items)
		{
			if (item.Tag == PlugEntry)
			{
				((VegaControl.VToolStripButton)item).PuceText = Infos == null ? "" : Infos.TextInfos;
				item.Invalidate();
				break;
			}
		}
	}

	/// <summary>
	/// Acts only while authenticated. The link diode is green when data propagates both ways. It is
	/// blue when one or both directions are stopped or no propagation state is known. The tooltip
	/// names server, token kind, user and profile, and isolated or school mode overrides the
	/// propagation text. Example: Sender alone gives blue with the send-only text.
	/// </summary>
	private void Handle_LinkRepStats(RepClient.RepStream Replicateur, RepLinkStatus Status)
	{
		if (ForceClose)
		{
			return;
		}
		if ((Status & RepLinkStatus.Authentificated) > RepLinkStatus.Disconnected)
		{
			string text = LoadPack.Translate("En marche");
			RepState serviceState = Replicateur.ServiceState;
			if (serviceState != null && serviceState.IsPropagating > RepState.PropagateWay.Nothing)
			{
				RepState.PropagateWay isPropagating = serviceState.IsPropagating;
				if ((isPropagating & RepState.PropagateWay.Sender) == RepState.PropagateWay.Nothing || (isPropagating & RepState.PropagateWay.Receiver) == RepState.PropagateWay.Nothing)
				{
					_DiodeRepLinkImg = LoadPack.Images("circle_blue");
					DiodeRepLink.Image = _DiodeRepLinkImg;
					if ((isPropagating & RepState.PropagateWay.Sender) == RepState.PropagateWay.Nothing && (isPropagating & RepState.PropagateWay.Receiver) == RepState.PropagateWay.Nothing)
					{
						text = LoadPack.Translate("Arrêtée");
					}
					else if ((isPropagating & RepState.PropagateWay.Sender) > RepState.PropagateWay.Nothing)
					{
						text = LoadPack.Translate("Envoi des données seulement");
					}
					else
					{
						text = LoadPack.Translate("Réception des données seulement");
					}
				}
				else
				{
					_DiodeRepLinkImg = LoadPack.Images("circle_green");
					DiodeRepLink.Image = _DiodeRepLinkImg;
				}
			}
			else
			{
				_DiodeRepLinkImg = LoadPack.Images("circle_blue");
				DiodeRepLink.Image = _DiodeRepLinkImg;
				text = LoadPack.Translate("Niveau supérieur injoignable!");
			}
			// With an alias, the tooltip shows the service name followed by host:port in brackets.
			string text2 = Replicateur.CurrentService.HostName + ":" + Replicateur.Port;
			if (Replicateur.CurrentService.AliasName != "")
			{
				text2 = Replicateur.ServiceName + " (" + text2 + ")";
			}
			if (Replicateur.CurrentService.IsolatedMode)
			{
				text = LoadPack.Translate("En mode isolé (mode test)!");
			}
			if (Replicateur.CurrentService.ModeEcoleCaisse)
			{
				text = LoadPack.Translate("En mode école (caisse)!");
			}
			vToolTip.SetToolTip(DiodeRepLink, LoadPack.StringFormat("Connecté sur {0}\navec un jeton de {1} en tant que {2}/{3}\n\nPropagation des données: {4}", text2, Replicateur.CurrentToken.OriginalToken.Kind.ToString().ToLower(), FormatString.StylePrenom(Replicateur.CurrentUser.Name), Replicateur.CurrentUser.No_Profil, text));
		}
	}

	/// <summary>
	/// On authentication, shows the profile token, applies rights and logs, resumes the user's
	/// windows and launches the start plugin when it is directly launchable. It warns when the
	/// licence has expired, counting days left from 15 days after expiry, so 5 days past expiry
	/// shows about 10. On loss, it resets title, rights and options. After an error break, it
	/// suspends the last user's windows and offers to reconnect; otherwise it suspends and closes
	/// the deactivated windows.
	/// </summary>
	private void Handle_LinkAuthentification(RepClient.RepStream Replicateur, RepLinkStatus Status)
	{
		if (ForceClose)
		{
			return;
		}
		if ((Status & RepLinkStatus.Authentificated) > RepLinkStatus.Disconnected && Replicateur.CurrentToken != null)
		{
			vGroupConnect.Text = Replicateur.CurrentUser.ProfilToken.ToString();
			Handle_LinkRepStats(Replicateur, Status);
			ChangedRights(Replicateur.CurrentLicence, Replicateur.CurrentRights);
			UpdateLogsLayer();
			WindowsManager.Manager.ResumeAllWindows(Replicateur.CurrentUser.Name.ToLower());
			if (Replicateur.CurrentUser.StartPlugin != "")
			{
				PlugIns.PluginEntry pluginEntry = PlugInManager.GetPluginEntry(Replicateur.CurrentUser.StartPlugin);
				if (pluginEntry != null)
				{
					if (pluginEntry.IsDirectLaunchable())
					{
						pluginEntry.Launch();
					}
				}
				else
				{
					ULog.AppLog.Warning(new FENBEZO_Exception(33554563u, Replicateur.CurrentUser.StartPlugin));
				}
			}
			PlugInManager.NewSessionStarted();
			DisplayTitleName();
			DateTime expirationDate = Replicateur.CurrentLicence.GetExpirationDate();
			if (!(expirationDate < DateTime.Now))
			{
				return;
			}
			TimeSpan timeSpan = expirationDate.AddDays(15.0) - DateTime.Now.Date;
			MessageBox.Show(FindForm(), LoadPack.StringFormat("Attention il ne vous reste plus que {0} jour(s) pour renouveler votre licence. Passé ce délai vous ne pourrez plus utiliser Polaris", timeSpan.Days), LoadPack.Translate("Licence bientôt expirée !"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
		}
		else
		{
			_cacheMagName = "";
			DisplayTitleName();
			vGroupConnect.Text = LoadPack.Translate("Connexion");
			ChangedRights(null, null);
			ApplyOptions();
			if (Replicateur.BrokeReason != RepBrokeReason.NoError)
			{
				string text = EnumDescription.ReturnDescription(Replicateur.BrokeReason);
				WindowsManager.Manager.SuspendAllWindows(Replicateur.LastAuthentificatedUser.Name.ToLower());
				if (CurrentUser.Params.GetBool("ParamsRepAutoReconnect"))
				{
					if (MessageBox.Show(this, text + "\n" + LoadPack.Translate("Souhaitez-vous vous reconnecter avec le même profil ?"), LoadPack.Translate("Déconnecté(e)!"), MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
					{
						// Reuses the stored password; when it is empty the user is prompted, and
						// an empty answer opens the session window instead.
						string text2 = Replicateur.LastPassword;
						if (text2 == "")
						{
							Utilitaires.SaisieMdP saisieMdP2 = new Utilitaires.SaisieMdP
							{
								Profil = Replicateur.LastAuthentificatedUser.Name,
								StartPosition = FormStartPosition.CenterScreen
							};
							string profilIcon = Replicateur.LastAuthentificatedUser.ProfilIcon;
							if (profilIcon != "")
							{
								saisieMdP2.ProfilImg = StringSQL.ImgFromBase64(profilIcon);
							}
							saisieMdP2.ShowDialog(this);
							text2 = saisieMdP2.mdp.Trim();
						}
						if (text2 == "")
						{
							vButtonSession_Click(this, EventArgs.Empty);
						}
						else
						{
							ConnectionUtilisateur.Connect(this, Replicateur.Host, Replicateur.Port, Replicateur.LastAuthentificatedUser.Name, text2);
						}
					}
					else
					{
						vButtonSession_Click(this, EventArgs.Empty);
					}
				}
				else
				{
					ULog.AppLog.Error(new Exception(text));
					vButtonSession_Click(this, EventArgs.Empty);
				}
			}
			else
			{
				WindowsManager.Manager.SuspendAllWindows("");
				WindowsManager.Manager.CloseAllDesactivatedWindows();
			}
		}
	}

	/// <summary>
	/// Runs on the UI thread after a link change and does nothing when the flags are unchanged. XOR
	/// of the new and last flags picks the handlers to run. For example, last Connected and now
	/// Connected plus Authentificated gives only Authentificated, so only
	/// Handle_LinkAuthentification runs. A connection change also resumes the current user's
	/// windows. On error, _LastLinkStatus keeps its old value, so the next event sees the change
	/// again.
	/// </summary>
	private void UpdateReplicateurThings()
	{
		RepClient.RepStream replicateur = SGBDM.Replicateur;
		RepLinkStatus linkState = replicateur.LinkState;
		if (linkState == _LastLinkStatus)
		{
			return;
		}
		RepLinkStatus repLinkStatus = linkState ^ _LastLinkStatus;
		try
		{
			SuspendLayout();
			if ((repLinkStatus & RepLinkStatus.Connected) > 0 || (repLinkStatus & RepLinkStatus.Certified) > 0)
			{
				Handle_LinkQuality(replicateur, linkState);
			}
			if ((repLinkStatus & RepLinkStatus.Connected) > 0)
			{
				Handle_LinkConnection(replicateur, linkState);
				WindowsManager.Manager.ResumeAllWindows(replicateur.CurrentUser?.Name?.ToLower());
			}
			if ((repLinkStatus & RepLinkStatus.Authentificated) > 0)
			{
				Handle_LinkAuthentification(replicateur, linkState);
			}
			_LastLinkStatus = replicateur.LinkState;
		}
		catch (Exception exception)
		{
			ULog.AppLog.Error(exception);
		}
		finally
		{
			ResumeLayout();
		}
	}
}
