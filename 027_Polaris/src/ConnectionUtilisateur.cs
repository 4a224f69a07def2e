/*
 * Shows a login dialog that lists the user profiles published by a replication service and then
 * logs the user in against that service. Services come from the usual host/port in the user's
 * parameters and from network announcements, and each lands in the combo box. Picking a service
 * runs a background task that opens a throwaway RepStream and requests "profiles". Its completion
 * handler fills the list, or shows an error text, or shows a progress pie that a 10 s timer
 * re-polls. Double-clicking a profile asks for a password and runs a second task that connects the
 * shared SGBDM.Replicateur through the retrying _SureConnect loop. The form closes once that link
 * reports Installed.
 */
using ObnoTor;
using DesignProgress;
using IOLicence;
using LienSGBDM;
using logger;
using LoadResources;
using NetworkLayer.Comm;
using NetworkLayer.Utilitaires;
using Polaris.Connexion;
using Polaris.GestionConnexions;
using Polaris.Utilitaires;
using RepClient;
using RepClient.RepMessaging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Net;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;
using Rensaren.Utilitaires;
using LinkStateKind = DalvaFen.Constantes.StreamState;

namespace Polaris
{
	public class ConnectionUtilisateur : VForm
	{
		/// <summary>
		/// Stored in each profile ListViewItem's Tag: Username is what Login hands to the password
		/// dialog and ProceedLogin, and Topic is the second tooltip line shown by
		/// vListView1_MouseMove.
		/// </summary>
		private class TItemExtraInfo
		{
			public string Username = "";

			public string Topic = "";

			public override string ToString()
			{
				return FormatString.StylePrenom(Username);
			}

			public TItemExtraInfo(string myUsername, string myHelp)
			{
				Username = myUsername;
				Topic = myHelp;
			}
		}

		/// <summary>
		/// Selects which right-hand panel UpdateInterface makes visible: Profils shows only the
		/// list, Error shows labelError, and Progress shows the pie with vLabelInfos.
		/// </summary>
		private enum ShowType
		{
			Profils,
			Error,
			Progress
		}

		/// <summary>
		/// Signature used with Control.Invoke so that _SureConnect, running on a worker thread, can
		/// show its dialogs on the parent form's thread.
		/// </summary>
		private delegate object AskInConnection(RepStream Link, params object[] args);

		private delegate void InvokeHandler();

		private delegate void InvokeHandlerWithArgs(string Salt);

		private VegaControl.Templates.VExplainations vLabel1;

		private VegaControl.VSeparator vSeparator1;

		private VegaControl.VLabel vLabel2;

		private VegaControl.VPictureBox vPictureBox1;

		private VegaControl.VListView vListView1;

		private VegaControl.VCheckBox vCheckBoxAP;

		private IContainer components;

		private ImageList ListProfilIcons;

		private VForm myParent;

		private VegaControl.VLabel vExplainations1;

		private VegaControl.VLabel vLabel3;

		/// <summary>
		/// True while NewRepDiscovered edits vRepList; SeeProfils and vCheckBoxAP_CheckedChanged
		/// check it so those programmatic changes don't start a profile reload.
		/// </summary>
		private bool _InterfaceChange;

		private ShowType _Display;

		private string _DisplayPieTxt = "";

		/// <summary>
		/// Percentage from 0 to 100, taken from the exception's "Progression" data; UpdateInterface
		/// turns it into the two pie slices.
		/// </summary>
		private int _DisplayPiePerc;

		/// <summary>
		/// Filled on the worker thread in GetProfiles_Thread and read on the UI thread in
		/// UpdateInterface, so every access locks on the list itself.
		/// </summary>
		private List<RepProfil> Profils = new List<RepProfil>();

		/// <summary>
		/// The service whose profiles are shown. It keeps its last value when nothing is selected,
		/// and SureConnect and InstallLicence read its host list.
		/// </summary>
		private Announce CurrentRep;

		/// <summary>
		/// ToString of the last service that SeeProfils loaded, so repeated announcements of the
		/// same service don't reload it.
		/// </summary>
		private string _LastRepSeen = "";

		private NewAnnouncer Announcer = new NewAnnouncer(ULog.AppLog.CreateLogOperation("announcer"));

		/// <summary>
		/// "host:port" of the service the last SureConnect reached, or "" after a failure;
		/// UpdateInterface uses it to choose the caption and the notify icon.
		/// </summary>
		private string _CurrentHost = "";

		private X509Certificate2 _CurrentCertificate;

		private readonly object _licenceMutex = new object();

		private VegaControl.VComboBox vRepList;

		private VegaControl.VLabel vLabelRep;

		private VegaControl.VPictureBox vPBCertif;

		private System.Drawing.PieChart.PieChartControl pieChartCtrl;

		private Label vLabelInfos;

		private System.Windows.Forms.Timer timer1;

		private Label labelError;

		private VegaControl.VPictureBox vPBNotify;

		private CheckBox checkBoxMaintenance;

		/// <summary>
		/// Written by SureConnect from the connector. While it is in the future, UpdateInterface
		/// shows the disconnected icon with the time left; the initial value is already past.
		/// </summary>
		private DateTime _RepSupNextDate = new DateTime(2000, 1, 1);

		private string _RepSupLastErrMsg = "";

		/// <summary>
		/// Together with _UrgencyModeWindow, this keeps the restore question and the UrgencyMode
		/// window to a single instance at a time.
		/// </summary>
		private bool _UrgencyProposition;

		private UrgencyMode _UrgencyModeWindow;

		private string _UsualHost = "localhost";

		/// <summary>
		/// Overwritten in Initialize from the ParamsRepLinkPort parameter; isUsual compares
		/// announced ports against it.
		/// </summary>
		private short _UsualPort = 2000;

		private bool _licenceShowned;

		/// <summary>
		/// Counts consecutive key presses with key value 106 in vRepList_KeyDown; any other key
		/// resets it.
		/// </summary>
		private int cpt;

		/// <summary>
		/// Builds the controls, then sets up a two-slice pie (done and remaining). The 1:1 values
		/// are only until UpdateInterface sets real percentages, and both progress widgets start
		/// hidden.
		/// </summary>
		public ConnectionUtilisateur(VForm Parent)
		{
			myParent = Parent;
			Initialize();
			pieChartCtrl.Texts = new string[2]
			{
				"",
				""
			};
			pieChartCtrl.Colors = new Color[2]
			{
				Color.LimeGreen,
				Color.Gold
			};
			pieChartCtrl.SliceRelativeDisplacements = new float[2]
			{
				0.1f,
				0.1f
			};
			pieChartCtrl.Values = new decimal[2]
			{
				1m,
				1m
			};
			pieChartCtrl.ToolTips = new string[2]
			{
				LoadPack.Translate("Opération réalisée"),
				LoadPack.Translate("Traitement restant à être réalisé")
			};
			pieChartCtrl.EdgeColorType = System.Drawing.PieChart.EdgeColorType.FullContrast;
			pieChartCtrl.ShadowStyle = System.Drawing.PieChart.ShadowStyle.GradualShadow;
			pieChartCtrl.EdgeLineWidth = 1f;
			pieChartCtrl.FitChart = true;
			pieChartCtrl.InitialAngle = -15f;
			pieChartCtrl.SliceRelativeHeight = 0.1f;
			pieChartCtrl.LeftMargin = 10f;
			pieChartCtrl.RightMargin = 10f;
			pieChartCtrl.TopMargin = 10f;
			pieChartCtrl.BottomMargin = 10f;
			vLabelInfos.Visible = false;
			pieChartCtrl.Visible = false;
			// Stopping the timer on close keeps a pending Tick from starting another profile
			// reload against a closed form.
			base.Closed += ConnectionUtilisateur_Closed;
		}

		private void ConnectionUtilisateur_Closed(object sender, EventArgs e)
		{
			timer1.Stop();
		}

		/// <summary>
		/// Uses the application's main window as the parent that GetProfiles and ProceedLogin fall
		/// back to while this form is hidden.
		/// </summary>
		public ConnectionUtilisateur()
			: this(WindowsManager.Manager.MainWindow as VForm)
		{
		}

		/// <summary>
		/// Each icon is added in its own try, so one missing image doesn't stop the others. The
		/// order gives the indices UpdateInterface hard-codes: 0 caisse, 1 central, 2 console, 3
		/// consultation, 4 showroom, 5 gestion.
		/// </summary>
		private void Initialize()
		{
			InitializeComponent();
			try
			{
				ListProfilIcons.Images.Add(LoadPack.Images("ProfilCaisse"));
			}
			catch
			{
			}
			try
			{
				ListProfilIcons.Images.Add(LoadPack.Images("ProfilCentral"));
			}
			catch
			{
			}
			try
			{
				ListProfilIcons.Images.Add(LoadPack.Images("ProfilConsole"));
			}
			catch
			{
			}
			try
			{
				ListProfilIcons.Images.Add(LoadPack.Images("ProfilConsultation"));
			}
			catch
			{
			}
			try
			{
				ListProfilIcons.Images.Add(LoadPack.Images("ProfilShowroom"));
			}
			catch
			{
			}
			try
			{
				ListProfilIcons.Images.Add(LoadPack.Images("ProfilGestion"));
			}
			catch
			{
			}
			Announcer.ServiceDiscovered += RepAnnounce_RepDiscovered;
			// Lower-cased and trimmed here, so isUsual can compare announced host names and IPs
			// with it directly.
			_UsualHost = Parametre.CurrentUser.Params.GetString("ParamsRepLinkHost").ToLower()
				.Trim();
			_UsualPort = Convert.ToInt16(Parametre.CurrentUser.Params.GetValue("ParamsRepLinkPort"));
			if (_UsualHost == "0.0.0.0")
			{
				_UsualHost = "";
			}
			Start();
		}

		/// <summary>
		/// When a usual host is configured it becomes item 0. NewRepDiscovered relies on that
		/// position when it merges announcements of the usual service.
		/// </summary>
		private void Start()
		{
			vRepList.Items.Clear();
			if (_UsualHost != "")
			{
				Announce item = new Announce(_UsualHost, _UsualPort)
				{
					Alias = LoadPack.Translate("Réplicateur usuel")
				};
				vRepList.Items.Add(item);
			}
			UpdateInterface();
		}

		/// <summary>
		/// Resolves the service the user chose. First it takes the selected item, then an item
		/// whose text matches the typed text exactly or with the " *" suffix, and last it parses
		/// "host:port" or "host;port". For example "SRV1:2500" gives host "srv1" and port 2500,
		/// while "srv1" alone gives port 3000. It returns null for empty text, and a port that
		/// won't parse keeps 3000.
		/// </summary>
		private Announce GetSelectedRep()
		{
			if (vRepList.SelectedItem != null)
			{
				return (Announce)vRepList.SelectedItem;
			}
			if (vRepList.Text != "")
			{
				try
				{
					int num = vRepList.FindStringExact(vRepList.Text.Trim(), 0);
					if (num > -1)
					{
						return (Announce)vRepList.Items[num];
					}
					num = vRepList.FindStringExact(vRepList.Text.Trim() + " *", 0);
					if (num > -1)
					{
						return (Announce)vRepList.Items[num];
					}
					string[] array = vRepList.Text.ToLower().Split(':', ';');
					string hostname = array[0];
					int num2 = 3000;
					if (array.Length > 1)
					{
						try
						{
							num2 = Convert.ToInt16(array[1]);
						}
						catch
						{
						}
					}
					return new Announce(hostname, num2);
				}
				catch
				{
				}
			}
			return null;
		}

		/// <summary>
		/// The announcer raises this event from its own thread, so the handler is queued onto the
		/// form's thread with BeginInvoke.
		/// </summary>
		private void RepAnnounce_RepDiscovered(NewAnnouncer Source, Announce RepFound)
		{
			BeginInvoke(new AnnouncerRepDiscoverEventHandler(NewRepDiscovered), Source, RepFound);
		}

		/// <summary>
		/// True when the announcement has the usual port and either names this machine while the
		/// usual host is local, or has a host name or sender IP equal to _UsualHost.
		/// </summary>
		private bool isUsual(Announce FoundedRep)
		{
			if (FoundedRep.Port == _UsualPort)
			{
				if (VNWNetworks.IsLocalHost(_UsualHost) && FoundedRep.Hostname.ToLower() == Dns.GetHostName().ToLower())
				{
					return true;
				}
				if (FoundedRep.Hostname.ToLower() == _UsualHost || FoundedRep.SenderIP.ToLower() == _UsualHost)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Merges one announcement into vRepList and skips announcements with no hosts. An
		/// announcement of the usual service updates item 0 in place and adds " *" to its alias.
		/// Any other announcement updates the item with the same host and port, or is appended. If
		/// the announced service is the selected one and hasn't been loaded yet, its profiles are
		/// requested once the edits are done.
		/// </summary>
		private void NewRepDiscovered(NewAnnouncer Source, Announce FoundedRep)
		{
			bool flag = true;
			try
			{
				if (FoundedRep.GetHostsList() == "")
				{
					return;
				}
				_InterfaceChange = true;
				if (FoundedRep.Port == _UsualPort && isUsual(FoundedRep) && vRepList.Items.Count > 0 && vRepList.Items[0] is Announce announce)
				{
					bool flag2 = GetSelectedRep() == announce;
					if (FoundedRep.Alias.Trim() == "")
					{
						FoundedRep.Alias = FoundedRep.ToString();
					}
					FoundedRep.Alias += " *";
					announce.Update(FoundedRep);
					vRepList.Invalidate();
					if (flag2)
					{
						// Re-applying the text and index keeps the selection on item 0 after its
						// alias changed underneath it.
						vRepList.Text = announce.ToString();
						vRepList.SelectedIndex = 0;
					}
					flag = false;
				}
				if (flag)
				{
					bool flag3 = false;
					foreach (Announce item in vRepList.Items)
					{
						if (item.Hostname.ToLower() == FoundedRep.Hostname.ToLower() && item.Port == FoundedRep.Port)
						{
							item.Update(FoundedRep);
							flag3 = true;
							break;
						}
					}
					if (!flag3)
					{
						vRepList.Items.Add(FoundedRep);
					}
					if (GetSelectedRep() == null)
					{
						vRepList.SelectedIndex = 0;
					}
				}
			}
			finally
			{
				_InterfaceChange = false;
			}
			// This check runs after the finally block has cleared _InterfaceChange, because
			// SeeProfils does nothing while that flag is set.
			Announce selectedRep = GetSelectedRep();
			if (selectedRep != null && FoundedRep.Port == selectedRep.Port && ((VNWNetworks.IsLocalHost(selectedRep.Hostname) && FoundedRep.Hostname.ToLower() == Dns.GetHostName().ToLower()) || FoundedRep.Hostname.ToLower() == selectedRep.Hostname.ToLower()) && _LastRepSeen != selectedRep.ToString())
			{
				SeeProfils();
			}
		}

		/// <summary>
		/// Records the selected service as CurrentRep and starts a reload, unless vRepList is being
		/// edited in code.
		/// </summary>
		private void SeeProfils()
		{
			Announce selectedRep = GetSelectedRep();
			if (selectedRep != null)
			{
				CurrentRep = selectedRep;
			}
			if (CurrentRep != null && !_InterfaceChange)
			{
				_LastRepSeen = CurrentRep.ToString();
				GetProfiles();
			}
		}

		private void vRepList_SelectedIndexChanged(object sender, EventArgs e)
		{
			GetSelectedRep();
			// Reloads only when the selection points to a different host than the one already
			// shown, so re-selecting the same service does nothing.
			if (CurrentRep == null || !CurrentRep.IsSameHost(GetSelectedRep()))
			{
				SeeProfils();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The announcer is stopped before the components are disposed, so it stops delivering
			// discovery events.
			Announcer.Stop();
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer-style layout. labelError and vLabelInfos share the same spot over the list, and
		/// UpdateInterface shows at most one of them. The timer fires every 10000 ms, and the
		/// maintenance checkbox starts hidden until vRepList_KeyDown reveals it.
		/// </summary>
		[DebuggerStepThrough]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.vLabel1 = new VegaControl.Templates.VExplainations();
			this.vSeparator1 = new VegaControl.VSeparator();
			this.vLabel2 = new VegaControl.VLabel();
			this.vCheckBoxAP = new VegaControl.VCheckBox();
			this.vPictureBox1 = new VegaControl.VPictureBox();
			this.vListView1 = new VegaControl.VListView();
			this.ListProfilIcons = new System.Windows.Forms.ImageList(this.components);
			this.vExplainations1 = new VegaControl.VLabel();
			this.vLabel3 = new VegaControl.VLabel();
			this.vRepList = new VegaControl.VComboBox();
			this.vLabelRep = new VegaControl.VLabel();
			this.vPBCertif = new VegaControl.VPictureBox();
			this.pieChartCtrl = new System.Drawing.PieChart.PieChartControl();
			this.vLabelInfos = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.labelError = new System.Windows.Forms.Label();
			this.vPBNotify = new VegaControl.VPictureBox();
			this.checkBoxMaintenance = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.vPBCertif)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.vPBNotify)).BeginInit();
			base.SuspendLayout();
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ColorFix = true;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vLabel1.Image = null;
			this.vLabel1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vLabel1.Location = new System.Drawing.Point(66, 16);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(171, 32);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "L'accès à ce programme nécessite une authentification.";
			this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vLabel1, "");
			this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator1.InverseColor = true;
			this.vSeparator1.Location = new System.Drawing.Point(13, 48);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(219, 10);
			this.vSeparator1.TabIndex = 3;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(16, 96);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(216, 56);
			this.vLabel2.TabIndex = 9;
			this.vLabel2.Text = "Pour vous authentifier, double-cliquez sur votre profil dans la fenêtre de droite et saisissez le mot de passe dans la fenêtre qui apparait.";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			this.vCheckBoxAP.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxAP.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.vCheckBoxAP.ImageFromIconPack = null;
			this.vCheckBoxAP.Location = new System.Drawing.Point(59, 214);
			this.vCheckBoxAP.Name = "vCheckBoxAP";
			this.vCheckBoxAP.Size = new System.Drawing.Size(173, 16);
			this.vCheckBoxAP.TabIndex = 11;
			this.vCheckBoxAP.Text = "&Afficher les profils hors-site";
			this.vToolTip.SetToolTip(this.vCheckBoxAP, "");
			this.vCheckBoxAP.UseVisualStyleBackColor = false;
			this.vCheckBoxAP.CheckedChanged += new System.EventHandler(vCheckBoxAP_CheckedChanged);
			this.vPictureBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vPictureBox1.ImageFromIconPack = "PasswordProfil32";
			this.vPictureBox1.Location = new System.Drawing.Point(13, 10);
			this.vPictureBox1.Name = "vPictureBox1";
			this.vPictureBox1.Size = new System.Drawing.Size(50, 40);
			this.vPictureBox1.TabIndex = 2;
			this.vPictureBox1.TabStop = false;
			this.vToolTip.SetToolTip(this.vPictureBox1, "");
			this.vListView1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.vListView1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
			this.vListView1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.vListView1.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.vListView1.ColorGrille = System.Drawing.Color.LightGray;
			this.vListView1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.vListView1.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
			this.vListView1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vListView1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.vListView1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.vListView1.FullRowSelect = true;
			this.vListView1.HeaderImageList = null;
			this.vListView1.HideSelection = false;
			this.vListView1.LargeImageList = this.ListProfilIcons;
			this.vListView1.Location = new System.Drawing.Point(239, 38);
			this.vListView1.MultiSelect = false;
			this.vListView1.Name = "vListView1";
			this.vListView1.Size = new System.Drawing.Size(331, 222);
			this.vListView1.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vListView1, "");
			this.vListView1.UseCompatibleStateImageBehavior = false;
			this.vListView1.DoubleClick += new System.EventHandler(vListView1_DoubleClick);
			this.vListView1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(vListView1_KeyPress);
			this.vListView1.MouseMove += new System.Windows.Forms.MouseEventHandler(vListView1_MouseMove);
			this.ListProfilIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.ListProfilIcons.ImageSize = new System.Drawing.Size(48, 48);
			this.ListProfilIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainations1.ColorFix = true;
			this.vExplainations1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.vExplainations1.ForeColor = System.Drawing.Color.DarkOrange;
			this.vExplainations1.Location = new System.Drawing.Point(16, 56);
			this.vExplainations1.Name = "vExplainations1";
			this.vExplainations1.Size = new System.Drawing.Size(208, 32);
			this.vExplainations1.TabIndex = 4;
			this.vExplainations1.Text = "LocatedServer";
			this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.vExplainations1, "");
			this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel3.Location = new System.Drawing.Point(16, 161);
			this.vLabel3.Name = "vLabel3";
			this.vLabel3.Size = new System.Drawing.Size(216, 40);
			this.vLabel3.TabIndex = 10;
			this.vLabel3.Text = "Si vous êtes de passage sur le site et que vous souhaitez travailler sur un profil non listé ci-contre, cochez la case suivante :";
			this.vToolTip.SetToolTip(this.vLabel3, "");
			this.vRepList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.vRepList.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
			this.vRepList.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.vRepList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.vRepList.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.vRepList.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.vRepList.FormattingEnabled = true;
			this.vRepList.Location = new System.Drawing.Point(301, 12);
			this.vRepList.Name = "vRepList";
			this.vRepList.Size = new System.Drawing.Size(216, 21);
			this.vRepList.TabIndex = 2;
			this.vToolTip.SetToolTip(this.vRepList, "");
			this.vRepList.SelectedIndexChanged += new System.EventHandler(vRepList_SelectedIndexChanged);
			this.vRepList.KeyDown += new System.Windows.Forms.KeyEventHandler(vRepList_KeyDown);
			this.vRepList.Validated += new System.EventHandler(vRepList_Validated);
			this.vLabelRep.AutoSize = true;
			this.vLabelRep.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelRep.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelRep.Location = new System.Drawing.Point(246, 15);
			this.vLabelRep.Name = "vLabelRep";
			this.vLabelRep.Size = new System.Drawing.Size(49, 13);
			this.vLabelRep.TabIndex = 1;
			this.vLabelRep.Text = "Service :";
			this.vToolTip.SetToolTip(this.vLabelRep, "");
			this.vPBCertif.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.vPBCertif.BackColor = System.Drawing.SystemColors.Control;
			this.vPBCertif.ImageFromIconPack = "licence";
			this.vPBCertif.Location = new System.Drawing.Point(523, 12);
			this.vPBCertif.Name = "vPBCertif";
			this.vPBCertif.Size = new System.Drawing.Size(24, 21);
			this.vPBCertif.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.vPBCertif.TabIndex = 15;
			this.vPBCertif.TabStop = false;
			this.vToolTip.SetToolTip(this.vPBCertif, "");
			this.vPBCertif.DoubleClick += new System.EventHandler(vPictureBox2_DoubleClick);
			this.pieChartCtrl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.pieChartCtrl.BackColor = System.Drawing.SystemColors.Window;
			this.pieChartCtrl.Location = new System.Drawing.Point(268, 114);
			this.pieChartCtrl.Name = "pieChartCtrl";
			this.pieChartCtrl.Size = new System.Drawing.Size(272, 131);
			this.pieChartCtrl.TabIndex = 7;
			this.vToolTip.SetToolTip(this.pieChartCtrl, "");
			this.pieChartCtrl.ToolTips = null;
			this.vLabelInfos.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.vLabelInfos.BackColor = System.Drawing.SystemColors.Window;
			this.vLabelInfos.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.vLabelInfos.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelInfos.Location = new System.Drawing.Point(265, 48);
			this.vLabelInfos.Name = "vLabelInfos";
			this.vLabelInfos.Size = new System.Drawing.Size(275, 63);
			this.vLabelInfos.TabIndex = 8;
			this.vLabelInfos.Text = "-";
			this.vLabelInfos.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.vLabelInfos, "");
			this.timer1.Interval = 10000;
			this.timer1.Tick += new System.EventHandler(timer1_Tick);
			this.labelError.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.labelError.BackColor = System.Drawing.SystemColors.Window;
			this.labelError.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			this.labelError.ForeColor = System.Drawing.SystemColors.WindowText;
			this.labelError.Location = new System.Drawing.Point(265, 48);
			this.labelError.Name = "labelError";
			this.labelError.Size = new System.Drawing.Size(275, 197);
			this.labelError.TabIndex = 6;
			this.labelError.Text = "-";
			this.labelError.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.labelError, "");
			this.vPBNotify.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.vPBNotify.BackColor = System.Drawing.SystemColors.Control;
			this.vPBNotify.ImageFromIconPack = "propa_out";
			this.vPBNotify.Location = new System.Drawing.Point(546, 12);
			this.vPBNotify.Name = "vPBNotify";
			this.vPBNotify.Size = new System.Drawing.Size(24, 21);
			this.vPBNotify.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.vPBNotify.TabIndex = 16;
			this.vPBNotify.TabStop = false;
			this.vToolTip.SetToolTip(this.vPBNotify, "");
			this.checkBoxMaintenance.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.checkBoxMaintenance.ForeColor = System.Drawing.Color.FromArgb(192, 0, 0);
			this.checkBoxMaintenance.Location = new System.Drawing.Point(13, 237);
			this.checkBoxMaintenance.Name = "checkBoxMaintenance";
			this.checkBoxMaintenance.Size = new System.Drawing.Size(124, 23);
			this.checkBoxMaintenance.TabIndex = 17;
			this.checkBoxMaintenance.Text = "Accès maintenance";
			this.checkBoxMaintenance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.vToolTip.SetToolTip(this.checkBoxMaintenance, "");
			this.checkBoxMaintenance.UseVisualStyleBackColor = true;
			this.checkBoxMaintenance.Visible = false;
			base.BackColor = System.Drawing.SystemColors.Control;
			base.ClientSize = new System.Drawing.Size(580, 268);
			base.Controls.Add(this.checkBoxMaintenance);
			base.Controls.Add(this.vPBNotify);
			base.Controls.Add(this.labelError);
			base.Controls.Add(this.vLabelInfos);
			base.Controls.Add(this.pieChartCtrl);
			base.Controls.Add(this.vPBCertif);
			base.Controls.Add(this.vLabelRep);
			base.Controls.Add(this.vRepList);
			base.Controls.Add(this.vSeparator1);
			base.Controls.Add(this.vLabel3);
			base.Controls.Add(this.vExplainations1);
			base.Controls.Add(this.vCheckBoxAP);
			base.Controls.Add(this.vListView1);
			base.Controls.Add(this.vLabel2);
			base.Controls.Add(this.vPictureBox1);
			base.Controls.Add(this.vLabel1);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.MustBeHidden = false;
			base.Name = "ConnectionUtilisateur";
			base.SauvePos = false;
			base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Authentification utilisateur...";
			this.vToolTip.SetToolTip(this, "");
			base.Load += new System.EventHandler(ConnectionUtilisateur_Load);
			((System.ComponentModel.ISupportInitialize)(this.vPictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.vPBCertif)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.vPBNotify)).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		/// <summary>
		/// Redraws the whole dialog from the shared fields: the panel chosen by _Display, the
		/// service caption, the certificate and supervisor icons, and the rebuilt profile list.
		/// Layout is suspended so the many changes are applied once, in finally.
		/// </summary>
		private void UpdateInterface()
		{
			try
			{
				SuspendLayout();
				labelError.Visible = false;
				pieChartCtrl.Visible = false;
				vLabelInfos.Visible = false;
				switch (_Display)
				{
				case ShowType.Error:
					labelError.Visible = true;
					break;
				case ShowType.Progress:
					pieChartCtrl.Values = new decimal[2]
					{
						(decimal)_DisplayPiePerc / 100.0m,
						1m - (decimal)_DisplayPiePerc / 100.0m
					};
					pieChartCtrl.Visible = true;
					vLabelInfos.Text = _DisplayPieTxt;
					vLabelInfos.Visible = true;
					pieChartCtrl.Refresh();
					break;
				}
				if (_CurrentHost != "")
				{
					vExplainations1.Text = LoadPack.StringFormat("Vous affichez les profils de\n{0}", _CurrentHost);
					vPBNotify.Visible = true;
				}
				else
				{
					vExplainations1.Text = LoadPack.Translate("Vous n'affichez les profils d'aucun service pour le moment.");
					vPBNotify.Visible = false;
				}
				if (_CurrentCertificate != null)
				{
					vPBCertif.ImageFromIconPack = "licence";
					vToolTip.SetToolTip(vPBCertif, LoadPack.StringFormat("Authentifié par {0}", X509Utils.GetCertIssuerName(_CurrentCertificate)));
				}
				else
				{
					vPBCertif.ImageFromIconPack = "Annuler";
					vToolTip.SetToolTip(vPBCertif, LoadPack.Translate("Site non authentifié"));
				}
				if (_RepSupNextDate <= DateTime.Now && _CurrentHost != "")
				{
					vPBNotify.ImageFromIconPack = "propa_in";
					vToolTip.SetToolTip(vPBNotify, LoadPack.Translate("Actuellement connecté au réseau de réplication"));
				}
				else
				{
					vPBNotify.ImageFromIconPack = "propa_out";
					vToolTip.SetToolTip(vPBNotify, LoadPack.Translate("Actuellement déconnecté du service superviseur.") + "\n" + LoadPack.StringFormat("Raison: {0}", _RepSupLastErrMsg) + "\n" + LoadPack.StringFormat("Prochaine tentative de reconnexion dans {0}", LoadPack.FormatDuration(_RepSupNextDate - DateTime.Now)));
				}
				lock (Profils)
				{
					vListView1.Items.Clear();
					foreach (RepProfil profil in Profils)
					{
						// Skips profiles with an empty No_Profil. The condition reduces to "not
						// local and the off-site checkbox is unchecked", so off-site profiles
						// appear only when vCheckBoxAP is checked.
						if (profil.No_Profil == "" || ((!(profil.Properties.HasFlag(ProfilKind.LocalProfil) | vCheckBoxAP.Checked)) && !profil.Properties.HasFlag(ProfilKind.LocalProfil)))
						{
							continue;
						}
						ListViewItem listViewItem = new ListViewItem(FormatString.StylePrenom(profil.CompleteName));
						string text = "";
						switch (profil.TokenKind)
						{
						case TokenKind.Consultation:
							text = LoadPack.Translate("Profil de consultation");
							listViewItem.ImageIndex = 3;
							break;
						case TokenKind.Central:
							text = LoadPack.Translate("Profil d'administrateur");
							listViewItem.ImageIndex = 1;
							break;
						case TokenKind.Gestion:
							text = LoadPack.Translate("Profil de gestion");
							listViewItem.ImageIndex = 5;
							break;
						case TokenKind.Showroom:
							text = LoadPack.Translate("Profil de showroom");
							listViewItem.ImageIndex = 4;
							break;
						case TokenKind.Console:
							text = LoadPack.Translate("Accès console");
							listViewItem.ImageIndex = 2;
							break;
						default:
							listViewItem.ImageIndex = 0;
							text = LoadPack.Translate("Profil de caisse");
							break;
						}
						if (profil.ProfilIcon != "")
						{
							try
							{
								// A profile's own base64 icon is appended to the image list and
								// replaces the type icon; if decoding fails the type icon stays.
								ListProfilIcons.Images.Add(DalvaFen.StringSQL.ImgFromBase64(profil.ProfilIcon));
								listViewItem.ImageIndex = ListProfilIcons.Images.Count - 1;
							}
							catch
							{
							}
						}
						// Colours are applied in order and the last match wins: violet for admin,
						// then orange for off-site, then light gray when no token is left.
						if (profil.Properties.HasFlag(ProfilKind.AdminProfil))
						{
							listViewItem.ForeColor = Color.DarkViolet;
						}
						if (!profil.Properties.HasFlag(ProfilKind.LocalProfil))
						{
							listViewItem.ForeColor = Color.DarkOrange;
							text = text + " " + LoadPack.StringFormat("du site {0}", FormatString.Style(profil.SiteName));
						}
						if (!profil.HaveToken)
						{
							listViewItem.ForeColor = Color.LightGray;
							text = text + " " + LoadPack.Translate("(plus de jetons)");
						}
						listViewItem.Tag = new TItemExtraInfo(profil.CompleteName, text);
						vListView1.Items.Add(listViewItem);
					}
				}
			}
			finally
			{
				ResumeLayout(performLayout: true);
			}
		}

		private void vListView1_MouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				ListViewItem itemAt = vListView1.GetItemAt(e.X, e.Y);
				string text = "";
				// The tooltip is the item text plus its Topic, or empty when no tagged item is
				// under the pointer. It is set only when it changes, so moving inside one item
				// doesn't reassign it on every mouse event.
				text = ((itemAt == null || itemAt.Tag == null) ? "" : (itemAt.Text + "\n" + ((TItemExtraInfo)itemAt.Tag).Topic));
				if (vToolTip.GetToolTip(vListView1) != text)
				{
					vToolTip.SetToolTip(vListView1, text);
				}
			}
			catch
			{
			}
		}

		private void ConnectionUtilisateur_Load(object sender, EventArgs e)
		{
			if (vRepList.Items.Count > 0)
			{
				vRepList.SelectedIndex = 0;
			}
			// Discovery is started on its own thread so Start and Call don't block the form while
			// it loads; failures are only logged.
			new Thread(() =>
			{
				try
				{
					Announcer.Start();
					Announcer.Call();
				}
				catch (Exception e2)
				{
					ULog.AppLog.Error(e2);
				}
			}).Start();
		}

		private void vCheckBoxAP_CheckedChanged(object sender, EventArgs e)
		{
			if (!_InterfaceChange)
			{
				GetProfiles();
			}
		}

		/// <summary>
		/// Opens the password dialog next to the selected item and passes the result to
		/// ProceedLogin. With no selection, SelectedItems[0] throws and the catch makes the action
		/// do nothing.
		/// </summary>
		private void Login()
		{
			SaisieMdP saisieMdP = new SaisieMdP();
			try
			{
				AddOwnedForm(saisieMdP);
				ListViewItem listViewItem = vListView1.SelectedItems[0];
				saisieMdP.Location = vListView1.PointToScreen(new Point(listViewItem.Bounds.X - saisieMdP.Width / 2, listViewItem.Bounds.Y - saisieMdP.Height / 2));
				vToolTip.SetToolTip(vListView1, "");
				saisieMdP.Profil = ((TItemExtraInfo)listViewItem.Tag).Username;
				saisieMdP.ProfilImg = ListProfilIcons.Images[listViewItem.ImageIndex];
				saisieMdP.ShowDialog(this);
				ProceedLogin(((TItemExtraInfo)listViewItem.Tag).Username, saisieMdP.mdp, checkBoxMaintenance.Checked);
			}
			catch
			{
			}
		}

		private void vListView1_DoubleClick(object sender, EventArgs e)
		{
			Login();
		}

		private void vListView1_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
			{
				Login();
			}
		}

		/// <summary>
		/// Stops the re-poll timer and clears Profils, then runs three progress steps in the
		/// background with GetProfiles_Thread as the work and gp_traitment_TraitmentComplete as the
		/// handler. While this form is hidden the progress is owned by myParent.
		/// </summary>
		private void GetProfiles()
		{
			timer1.Stop();
			Traitment traitment = new Traitment();
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Connexion au service de réplication"), LoadPack.Translate("Le programme tente de se connecter au service de réplication sélectionné. Cette opération peut être longue si l'hôte est introuvable sur le réseau."), SupportRetry: true));
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Vérification de sécurité"), LoadPack.Translate("Le programme est en train de tenter de s'assurer que le serveur de réplication est bien celui qu'il prétend être..."), SupportRetry: true));
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Interrogation du réplicateur..."), LoadPack.Translate("Le programme est en train de rétribuer la liste des profils disponibles sur le réplicateur"), SupportRetry: true));
			traitment.TraitmentProc += GetProfiles_Thread;
			traitment.TraitmentComplete += gp_traitment_TraitmentComplete;
			VForm parent = this;
			if (!base.Visible)
			{
				parent = myParent;
			}
			lock (Profils)
			{
				Profils.Clear();
			}
			traitment.BeginExecute(parent);
		}

		/// <summary>
		/// Opens an unauthenticated link (empty username and password) and asks for "profiles".
		/// Each returned string is parsed as an XML RepProfil. NonceFailed becomes error 33554614,
		/// which the completion handler turns into the restore question.
		/// </summary>
		private void GetProfiles_Thread(Traitment Source, ProgressStats ProgressView)
		{
			OpenConfig openConfig = new OpenConfig();
			RepStream repStream = null;
			try
			{
				repStream = SureConnect(Source, "", "", openConfig);
				RepMessage repMessage = repStream.Send(Source, "profiles");
				if (repMessage.AnswerCode == RepAnswerCode.ProfilsList)
				{
					lock (Profils)
					{
						Profils.Clear();
						foreach (string strDatum in repMessage.StringDatas)
						{
							Profils.Add(TemplateObjet.SerializableXml<RepProfil>.LoadFromXML(new StringReader(strDatum)));
						}
						return;
					}
				}
				if (repMessage.AnswerCode == RepAnswerCode.NonceFailed)
				{
					throw new FENBEZO_Exception(33554614);
				}
				throw new Exception(repMessage.StrErr);
			}
			catch (FENBEZO_Exception ex)
			{
				if (ex.UError.IdErr == 33554491)
				{
					// For error 33554491 the OpenConfig filled during the connection is handed
					// back through ContextReturnData; the completion handler reads MagicNumber and
					// KnownNUR from it.
					Source.ContextReturnData = openConfig;
				}
				throw ex;
			}
			catch (Exception e)
			{
				// Any non-FENBEZO failure is wrapped, so the completion handler always sees a
				// FENBEZO_Exception or the plain-message path.
				throw new FENBEZO_Exception(e, 33554542);
			}
			finally
			{
				// The link used only for listing is closed in every case.
				repStream?.Close();
			}
		}

		/// <summary>
		/// Runs after the profile task ends. It marks any error as handled and maps error ids to a
		/// display. 33554491 opens the licence box once, 33554614 offers a restore, and the six
		/// progress ids show the pie and start the timer. Everything else shows the message text.
		/// </summary>
		private void gp_traitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			ExceptionHandled = true;
			_Display = ShowType.Profils;
			if (Error != null)
			{
				lock (Profils)
				{
					Profils.Clear();
				}
				if (Error is FENBEZO_Exception)
				{
					FENBEZO_Exception fenbeZo_Exception = (FENBEZO_Exception)Error;
					switch (fenbeZo_Exception.UError.IdErr)
					{
					case 33554491:
					{
						OpenConfig openConfig = Source.ContextReturnData as OpenConfig;
						bool flag = false;
						// The flag is read and set under the lock, so only the first caller sees
						// false and opens the licence box. install_licence_Closed clears it; later
						// failures meanwhile fall through to the error text.
						lock (_licenceMutex)
						{
							flag = !_licenceShowned;
							_licenceShowned = true;
						}
						if (flag)
						{
							InstallLicence(openConfig.MagicNumber, openConfig.KnownNUR);
						}
						else
						{
							_Display = ShowType.Error;
							labelError.Text = fenbeZo_Exception.Message;
							if (fenbeZo_Exception.InnerException != null)
							{
								Label obj = labelError;
								obj.Text = obj.Text + "\n" + fenbeZo_Exception.InnerException.Message;
							}
						}
						break;
					}
					case 33554614:
						if (_UrgencyModeWindow != null || _UrgencyProposition)
						{
							break;
						}
						_UrgencyProposition = true;
						try
						{
							if (MessageBox.Show(LoadPack.Translate("La base de données de ce service de réplication principal n'est pas intègre et est inutilisable.\nSouhaitez-vous la restaurer ?"), fenbeZo_Exception.UError.Titre, MessageBoxButtons.YesNo, MessageBoxIcon.Hand) == DialogResult.Yes)
							{
								_UrgencyModeWindow = new UrgencyMode();
								_UrgencyModeWindow.Host = CurrentRep.SenderIP;
								_UrgencyModeWindow.Port = CurrentRep.Port;
								_UrgencyModeWindow.ApresParentReactive += delegate
								{
									_UrgencyModeWindow = null;
								};
								_UrgencyModeWindow.ShowOwned(this);
							}
						}
						finally
						{
							_UrgencyProposition = false;
						}
						break;
					case 33554592:
						_Display = ShowType.Progress;
						_DisplayPiePerc = Convert.ToInt32(fenbeZo_Exception.Data["Progression"]);
						_DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de réaliser une opération de maintenance. Pour sécuriser l'opération, il est momentanément injoignable jusqu'à la fin du traitement.");
						// Starting the timer makes timer1_Tick call SeeProfils every 10 s, which
						// refreshes the progress until the service answers normally. GetProfiles
						// stops the timer at the start of each attempt.
						timer1.Start();
						break;
					case 33554590:
						_Display = ShowType.Progress;
						_DisplayPiePerc = Convert.ToInt32(fenbeZo_Exception.Data["Progression"]);
						_DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de sauvegarder ses données. Pour sécuriser l'opération, il est momentanément injoignable jusqu'à la fin du traitement.");
						timer1.Start();
						break;
					case 33554608:
						_Display = ShowType.Progress;
						_DisplayPiePerc = Convert.ToInt32(fenbeZo_Exception.Data["Progression"]);
						_DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de rapatrier les données du serveur superviseur, il est actuellement inutilisable jusqu'à la fin de l'opération.");
						timer1.Start();
						break;
					case 33554591:
						_Display = ShowType.Progress;
						_DisplayPiePerc = Convert.ToInt32(fenbeZo_Exception.Data["Progression"]);
						_DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de restaurer une base de données, il est actuellement inutilisable jusqu'à la fin de l'opération.");
						timer1.Start();
						break;
					case 33554609:
						_Display = ShowType.Progress;
						_DisplayPiePerc = Convert.ToInt32(fenbeZo_Exception.Data["Progression"]);
						_DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de décompresser la base de donnée reçue, il va procéder à son installation.");
						timer1.Start();
						break;
					case 33554596:
						_Display = ShowType.Progress;
						_DisplayPiePerc = Convert.ToInt32(fenbeZo_Exception.Data["Progression"]);
						_DisplayPieTxt = LoadPack.Translate("Ce service de réplication est en train de convertir ses données dans un nouveau format, il est actuellement inutilisable jusqu'à la fin de l'opération.");
						timer1.Start();
						break;
					default:
						_Display = ShowType.Error;
						labelError.Text = fenbeZo_Exception.Message;
						if (fenbeZo_Exception.InnerException != null)
						{
							Label obj2 = labelError;
							obj2.Text = obj2.Text + "\n" + fenbeZo_Exception.InnerException.Message;
						}
						break;
					}
				}
				else
				{
					_Display = ShowType.Error;
					labelError.Text = Error.Message;
				}
			}
			UpdateInterface();
		}

		/// <summary>
		/// Returns the number chosen in CaisseBinder, or 0 when the dialog isn't confirmed;
		/// _SureConnect treats 0 as a refusal.
		/// </summary>
		private static object AskForCaisse(RepStream Link, params object[] args)
		{
			CaisseBinder caisseBinder = new CaisseBinder();
			if (caisseBinder.ShowDialog() == DialogResult.OK)
			{
				return caisseBinder.NoCaisse;
			}
			return 0;
		}

		/// <summary>
		/// Returns true only when the user answers Yes, which forces the already-used number onto
		/// this machine.
		/// </summary>
		private static object AskForDuplicateCaisse(RepStream Link, params object[] args)
		{
			if (MessageBox.Show((VForm)args[0], LoadPack.Translate("Le service de réplication auquel vous essayez de vous connecter a répondu que le numéro de caisse que vous souhaitez attribuer à cette machine est déjà pris.") + " " + LoadPack.StringFormat("Souhaitez-vous réellement assigner ce numéro à cette machine ou bien préférez vous attribuer un autre numéro ?", Link.Host), "Attention! Numéro de caisse déjà attribué !", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns the user's choice from the certificate dialog. Choice 2 also passes the
		/// certificate to RepStream.ValidateCertificate, and 0 is returned on cancel or error.
		/// </summary>
		private static object AskForCertificate(RepStream Link, params object[] args)
		{
			try
			{
				CertificatValidation certificatValidation = new CertificatValidation((X509Certificate2)args[0]);
				if (certificatValidation.ShowDialog() == DialogResult.OK)
				{
					int num = (int)certificatValidation.Choice;
					if (num == 2)
					{
						RepStream.ValidateCertificate(new ProgressTraitment(null, null, null), (X509Certificate2)args[0]);
					}
					return num;
				}
			}
			catch (Exception e)
			{
				ULog.AppLog.Error(e);
			}
			return 0;
		}

		/// <summary>
		/// Connects to every host of CurrentRep through _SureConnect. Whether or not that succeeds,
		/// finally copies the host, certificate and supervisor status from the connector, or resets
		/// them, then queues UpdateInterface onto the UI thread while the form is visible.
		/// </summary>
		private RepStream SureConnect(ProgressTraitment ConnectTraitment, string Username, string Password, OpenConfig OpenConf)
		{
			RepStream Connector = null;
			try
			{
				string hostsList = CurrentRep.GetHostsList();
				if (hostsList == "")
				{
					throw new Exception(LoadPack.Translate("Hôte inconnu"));
				}
				_SureConnect(this, ConnectTraitment, hostsList, Username, Password, OpenConf, out Connector);
				return Connector;
			}
			finally
			{
				if (Connector != null && Connector.CurrentService != null)
				{
					_CurrentHost = $"{Connector.CurrentService.HostName}:{Connector.Port}";
					_CurrentCertificate = Connector.ServiceCertificate;
					_RepSupLastErrMsg = Connector.RepSupLastConnectError;
					_RepSupNextDate = Connector.RepSupLastDateReconnect;
				}
				else
				{
					_CurrentHost = "";
					_CurrentCertificate = null;
					_RepSupLastErrMsg = "";
					// Setting the next date to now, together with an empty host, makes
					// UpdateInterface show the disconnected icon with an empty reason.
					_RepSupNextDate = DateTime.Now;
				}
				if (base.Visible)
				{
					BeginInvoke(new InvokeHandler(UpdateInterface));
				}
			}
		}

		/// <summary>
		/// Logs in without showing this form: the login steps run under Parent with a single host.
		/// The brackets around an IPv6 address are stripped before VNWURL formats it, so "[::1]"
		/// becomes "::1".
		/// </summary>
		public static void Connect(VForm Parent, string Hostname, int Port, string Username, string Password)
		{
			Traitment loginTraitment = GetLoginTraitment();
			loginTraitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
			{
				RepStream Connector = null;
				VNWURL vNWURL = new VNWURL();
				vNWURL.Host = Hostname.TrimStart('[').TrimEnd(']');
				vNWURL.Port = (ushort)Port;
				_SureConnect(Parent, Source, vNWURL.ToString(false), Username, Password, null, out Connector);
			};
			loginTraitment.BeginExecute(Parent);
		}

		/// <summary>
		/// Retries the connection in a loop that ends on success or on a thrown exception. With a
		/// username it reuses the shared SGBDM.Replicateur, closes it first, and invalidates caches
		/// after opening. Without one it opens a new RepStream that the caller must close. Every
		/// retry first calls CancelCheck.
		/// </summary>
		private static void _SureConnect(VForm Parent, ProgressTraitment ConnectTraitment, string MultiHosts, string Username, string Password, OpenConfig OpenConf, out RepStream Connector)
		{
			Connector = null;
			if (OpenConf == null)
			{
				OpenConf = new OpenConfig();
			}
			bool flag = true;
			while (flag)
			{
				ConnectTraitment.CancelCheck();
				flag = false;
				try
				{
					if (Username != "")
					{
						Connector = SGBDM.Replicateur;
						Connector.OverrideIdFilename = Path.GetDirectoryName(Application.ExecutablePath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar + "computer-id";
						Connector.Close();
						Connector.DisableZipping = !Parametre.CurrentUser.Params.GetBool("ParamsRepLinkActivateZip");
						Connector.OpenMultiHosts(ConnectTraitment, MultiHosts, Username, Password, OpenConf);
						SGBDM.Caches.InvalidateAll(new ContexteFrontEnd(ConnectTraitment), bAllTypes: false);
					}
					else
					{
						Connector?.Close();
						Connector = new RepStream();
						Connector.DisableZipping = !Parametre.CurrentUser.Params.GetBool("ParamsRepLinkActivateZip");
						Connector.OpenMultiHosts(ConnectTraitment, MultiHosts, "", "", OpenConf);
					}
					// On success flag is false, so this continue leaves the loop.
					continue;
				}
				catch (RepCaisseBindException)
				{
					// The till-number binding was refused. If a number is already set, the user
					// may force it; otherwise they pick a new one. Picking none (0) ends the loop
					// with the exception.
					flag = true;
					OpenConf.force_register = false;
					if (OpenConf.no_caisse != 0)
					{
						OpenConf.force_register = (bool)Parent.Invoke(new AskInConnection(AskForDuplicateCaisse), Connector, new object[] { Parent });
					}
					if (!OpenConf.force_register)
					{
						OpenConf.no_caisse = (int)Parent.Invoke(new AskInConnection(AskForCaisse), Connector, new object[0]);
						if (OpenConf.no_caisse == 0)
						{
							throw new RepCaisseBindException();
						}
					}
					continue;
				}
				catch (FENBEZO_Exception ex)
				{
					if (ex.UError.IdErr == 33554578)
					{
						// Choices 0 and 3 abort the connection. Choice 1 retries with
						// ignore_certificate set, and any other choice retries unchanged.
						int num = (int)Parent.Invoke(new AskInConnection(AskForCertificate), Connector, new object[] { Connector.ServiceCertificate });
						if (num == 0 || num == 3)
						{
							throw ex;
						}
						if (num == 1)
						{
							OpenConf.ignore_certificate = true;
						}
						flag = true;
						continue;
					}
					// Only for user logins: the current step text is swapped for a waiting
					// message. The loop then waits 50 × 100 ms = 5 s, checking cancellation every
					// 100 ms, restores the text and retries. Listing profiles rethrows instead,
					// and the progress pie shows it.
					if (ex.UError.IdErr == 33554592 && Username != "")
					{
						string title = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title;
						string description = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description;
						ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = LoadPack.Translate("Attente service de réplication...");
						ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = LoadPack.Translate("Le service de réplication auquel vous essayez de vous connecter est en train de réaliser une opération de maintenance. Merci de bien vouloir patienter");
						ConnectTraitment.Stats.Invalidate();
						for (int i = 0; i < 50; i++)
						{
							Thread.Sleep(100);
							ConnectTraitment.CancelCheck();
						}
						flag = true;
						ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = title;
						ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = description;
						ConnectTraitment.Stats.Invalidate();
						continue;
					}
					if (ex.UError.IdErr == 33554596 && Username != "")
					{
						string title2 = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title;
						string description2 = ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description;
						ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = LoadPack.Translate("Attente service de réplication...");
						ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = LoadPack.Translate("Le service de réplication auquel vous essayez de vous connecter est en train de réaliser une opération de maintenance. Merci de bien vouloir patienter");
						ConnectTraitment.Stats.Invalidate();
						for (int j = 0; j < 50; j++)
						{
							Thread.Sleep(100);
							ConnectTraitment.CancelCheck();
						}
						flag = true;
						ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Title = title2;
						ConnectTraitment.Stats[ConnectTraitment.Stats.CurrentStepIndex].Description = description2;
						ConnectTraitment.Stats.Invalidate();
						continue;
					}
					throw ex;
				}
			}
		}

		/// <summary>
		/// Opens the licence box for the current service's hosts, owned by this form; its Closed
		/// handler clears the once-only flag.
		/// </summary>
		public void InstallLicence(string Salt, int oldNUR)
		{
			LicenceBox licenceBox = new LicenceBox(CurrentRep.GetHostsList(), Salt, oldNUR);
			licenceBox.Owner = this;
			licenceBox.Closed += install_licence_Closed;
			licenceBox.ShowOwned();
		}

		private void install_licence_Closed(object sender, EventArgs e)
		{
			lock (_licenceMutex)
			{
				_licenceShowned = false;
			}
			// Profiles are requested again only when the licence box closed with OK.
			if (!((sender as Form).DialogResult != DialogResult.OK))
			{
				GetProfiles();
			}
		}

		/// <summary>
		/// Builds the five-step progress used by both ProceedLogin and the static Connect.
		/// </summary>
		private static Traitment GetLoginTraitment()
		{
			Traitment traitment = new Traitment
			{
				Title = LoadPack.Translate("Connexion au service...")
			};
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Connexion au service de réplication"), LoadPack.Translate("Le programme tente de se connecter au service de réplication sélectionné. Cette opération peut être longue si l'hôte est introuvable sur le réseau."), SupportRetry: true));
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Vérification de sécurité"), LoadPack.Translate("Le programme est en train de tenter de s'assurer que le serveur de réplication est bien celui qu'il prétend être..."), SupportRetry: true));
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Authentification"), LoadPack.Translate("Connexion établie, une demande d'authentification utilisateur à ce réplicateur est en cours..."), SupportRetry: true));
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Recherche de mise à jour"), LoadPack.Translate("Le programme s'assure que vous utilisez une version compatible avec celle du service de réplication, et procède à la mise à jour au besoin..."), SupportRetry: true));
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Retrait des paramètres utilisateur"), LoadPack.Translate("Vos données de profil (thème graphique, couleurs, réglages personnalisés) sont en cours de téléchargement."), SupportRetry: true));
			traitment.QuietTime = 10;
			return traitment;
		}

		/// <summary>
		/// Connects the shared replicator with the given credentials and maintenance flag. A blank
		/// password skips the connection. The form closes only when the task ended without error
		/// and the replicator link reports Installed.
		/// </summary>
		private void ProceedLogin(string Username, string MdP, bool maintenance)
		{
			Traitment loginTraitment = GetLoginTraitment();
			loginTraitment.TraitmentProc += delegate(Traitment Source, ProgressStats ProgressView)
			{
				if (MdP.Trim() != "")
				{
					// Locking on the form keeps two login tasks started from this form from
					// running SureConnect at the same time.
					lock (this)
					{
						OpenConfig connectionSettings = new OpenConfig
						{
							MaintenanceMode = maintenance
						};
						SureConnect(Source, Username, MdP, connectionSettings);
					}
				}
			};
			loginTraitment.TraitmentComplete += delegate(Traitment Source, Exception ex, ref bool Handled)
			{
				if (ex == null && SGBDM.Replicateur.LinkState.HasFlag(LinkStateKind.Installed))
				{
					Close();
				}
			};
			VForm parent = this;
			if (!base.Visible)
			{
				parent = myParent;
			}
			loginTraitment.BeginExecute(parent);
		}

		private void vPictureBox2_DoubleClick(object sender, EventArgs e)
		{
			// The field is copied to a local first because SureConnect may replace it from a
			// worker thread between the null check and its use.
			X509Certificate2 currentCertificate = _CurrentCertificate;
			if (currentCertificate != null)
			{
				X509Certificate2UI.DisplayCertificate(currentCertificate);
			}
		}

		private void timer1_Tick(object sender, EventArgs e)
		{
			SeeProfils();
		}

		/// <summary>
		/// Leaving the combo after typing a host reloads profiles when the resolved service differs
		/// from the one shown.
		/// </summary>
		private void vRepList_Validated(object sender, EventArgs e)
		{
			if (CurrentRep == null || !CurrentRep.IsSameHost(GetSelectedRep()))
			{
				SeeProfils();
			}
		}

		/// <summary>
		/// F8, with or without Ctrl+Alt, reveals the maintenance-access checkbox. Three key presses
		/// in a row with key value 106 also reveal it, and those presses are suppressed in the
		/// combo.
		/// </summary>
		private void vRepList_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.Control && e.Alt && e.KeyCode == Keys.F8)
			{
				checkBoxMaintenance.Visible = true;
			}
			if (e.KeyCode == Keys.F8)
			{
				checkBoxMaintenance.Visible = true;
			}
			if (e.KeyValue == 106)
			{
				cpt++;
				e.SuppressKeyPress = true;
			}
			else
			{
				cpt = 0;
			}
			if (cpt >= 3)
			{
				checkBoxMaintenance.Visible = true;
			}
		}
	}
}
