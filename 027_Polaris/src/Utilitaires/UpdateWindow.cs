/*
 * Lets the user choose when a pending update is installed and records that choice by sending a job
 * to the replicator. The constructor fills in the version text, the change list and default times,
 * and `UpdateWindow_Shown` checks any existing schedule for the same file. The radio buttons and
 * time pickers all feed `_UpdateIU`, which enables the matching input and shows the weekend
 * warning. The plan, cancel and don't-ask buttons each run a background `Traitment`, and close the
 * form only if no error came back. `DateWanted` carries meaning through sentinels: `MinValue`
 * means now, `MaxValue` means don't ask again, and null means no schedule.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalvaFen;
using RepGestionBase.Replication;
using DesignProgress;
using LoadResources;
using LienSGBDM;
using ObnoTor;
using TemplateObjet;
using TemplateObjet.API;
namespace Polaris.Utilitaires
{
	public partial class UpdateWindow : VForm
	{
		/// <summary>
		/// Schedule already on record; may be null. It is only read, to show the cancel button and
		/// in the `Shown` check.
		/// </summary>
		ParamMajPolaris _CurrentParams;
		/// <summary>
		/// Update archive name; it is sent in every job, and the version is parsed from it.
		/// </summary>
		string _FileToInstall = "";
		public UpdateWindow(string VersionToInstall, ParamMajPolaris CurrentParams)
		{
			InitializeComponent();
			// `_UpdateIU` runs while "today" is checked, so only the time field is read; the date
			// picker is set to today 20:00 afterwards.
			vRadioButtonUpdateToday.Checked = true;
			avTimeUpdateToday.Time = FormatDate.GetTime("20:00");
			_UpdateIU();
			DateTime Now = DateTime.Now;
			vDateTimePickerUpdateTime.Value = new DateTime(Now.Year, Now.Month, Now.Day, 20, 0, 0);

			_FileToInstall = VersionToInstall;
			_CurrentParams = CurrentParams;
			// An existing schedule with any date, including a sentinel, makes the cancel button
			// visible.
			if (_CurrentParams != null && _CurrentParams.DateWanted.HasValue)
				vButtonCancel.Visible = true;

			string Version = _FileToInstall.Replace("polaris_", "").Replace(".zip", "");
			vLabelMaj.Text = string.Format(vLabelMaj.Text, LoadPack.VersionToString(new Version(Version)));
			vWebBrowser1.Url = new Uri("https://changelog.example/licence-validation/changelog.php?from=" + LoadPack.ProductVersion.ToString(4) + "&to=" + Version);
			vWebBrowser1.Navigating += new WebBrowserNavigatingEventHandler(vWebBrowser1_Navigating);
		}

		private void vButtonPlan_Click(object sender, EventArgs e)
		{
			DateTime DateWanted;
			// "Now" is encoded as `DateTime.MinValue`; any other choice is a local time.
			if (vRadioButtonUpdateNow.Checked)
				DateWanted = DateTime.MinValue;
			else if (vRadioButtonUpdateToday.Checked)
			{
				DateTime Now = DateTime.Now;
				// Today's date combined with the chosen time. A time already past still gives a
				// date earlier than now.
				DateWanted = new DateTime(Now.Year, Now.Month, Now.Day, avTimeUpdateToday.Time.Hour, avTimeUpdateToday.Time.Minute, avTimeUpdateToday.Time.Second);
			}
			else
				DateWanted = vDateTimePickerUpdateTime.Value;
			_PlanUpdate(DateWanted);
		}
		void _PlanUpdate(DateTime DateWanted)
		{
			Traitment But = new Traitment();
			But.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
			{
				// Local times are converted to UTC before sending. `MinValue` is sent unchanged,
				// so the now sentinel survives the conversion.
				ParamMajPolaris Params = new ParamMajPolaris(SGBDM.Replicateur.CurrentUser.No_Profil, (DateWanted == DateTime.MinValue ? DateTime.MinValue : DateWanted.ToUniversalTime()), _FileToInstall);
				SGBDM.SendToReplicateur(Source, new InstUpdatePolaris(Params.ToXml()));
			};
			// On error the form stays open, so the user can retry.
			But.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				if (Error == null)
					this.Close();
			};
			But.BeginExecute(this);
		}

		private void vButtonLater_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void vButtonDontAskAnymore_Click(object sender, EventArgs e)
		{
			Traitment But = new Traitment();
			But.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
			{
				// `MaxValue` records that this file should not be proposed again.
				ParamMajPolaris Params = new ParamMajPolaris(SGBDM.Replicateur.CurrentUser.No_Profil, DateTime.MaxValue, _FileToInstall);
				RepJob Job = new RepJob(new InstUpdatePolaris(Params.ToXml()));
				Job.No_Magasins = new string[0];
				Job.Priority = DalvaFen.Constantes.RepPriorities.High;
				SGBDM.SendToReplicateur(Source, Job);
			};
			But.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				if (Error == null)
					this.Close();
			};
			But.BeginExecute(this);
		}

		private void UpdateWindow_Shown(object sender, EventArgs e)
		{
			// Runs only when the stored schedule is a real date or the now sentinel, and targets
			// this same file.
			if (_CurrentParams != null &&
				_CurrentParams.DateWanted.HasValue &&
				_CurrentParams.DateWanted != DateTime.MaxValue &&
				_CurrentParams.VersionWanted == _FileToInstall)
			{
				Version V = RepDaemon.Utilitaires.GestionMiseAJour.GetVersion(_CurrentParams.VersionWanted);
				// If the version cannot be read from the name, it is shown as 0.0.0.0.
				if (V == null)
					V = new Version(0, 0, 0, 0);
				string Texte = "";
				// The now sentinel on record means an install is under way, so the window is
				// dismissed after the notice.
				if (_CurrentParams.DateWanted == DateTime.MinValue)
				{
					Texte = LoadPack.StringFormat("La mise à jour à la version {0} est en cours...",
							LoadPack.VersionToString(V));
					MessageBox.Show(ObnoTor.WindowsManager.Manager.MainWindow, Texte, LoadPack.Translate("Mise à jour déjà planifiée"), MessageBoxButtons.OK);
					Kill();
					return;
				}
				else if (_CurrentParams.DateWanted != DateTime.MaxValue)
				{
					// The stored date is UTC, so it is marked as UTC before being converted to
					// local time for display. Answering No dismisses the window.
					Texte = LoadPack.StringFormat("La mise à jour à la version {0} est déjà planifiée pour le {1}. Souhaitez vous modifier cette planification ?",
							LoadPack.VersionToString(V),
							DateTime.SpecifyKind(_CurrentParams.DateWanted.Value, DateTimeKind.Utc).ToLocalTime().ToString("dd/MM/yyyy à HH:mm"));
					if (MessageBox.Show(ObnoTor.WindowsManager.Manager.MainWindow, Texte, LoadPack.Translate("Mise à jour déjà planifiée"), MessageBoxButtons.YesNo) == DialogResult.No)
					{
						Kill();
						return;
					}
				}
			}
		}

		private void vRadioButtonUpdateNow_CheckedChanged(object sender, EventArgs e)
		{
			_UpdateIU();
		}

		private void vRadioButtonUpdateToday_CheckedChanged(object sender, EventArgs e)
		{
			_UpdateIU();
		}

		private void vRadioButtonUpdate_CheckedChanged(object sender, EventArgs e)
		{
			_UpdateIU();
		}
		/// <summary>
		/// The three warnings are hidden first, so at most the one for the checked option shows.
		/// </summary>
		void _UpdateIU()
		{
			vLabelWarnDate.Visible = false;
			vLabelWarnNow.Visible = false;
			vLabelWarnToday.Visible = false;
			if (vRadioButtonUpdateNow.Checked)
			{
				avTimeUpdateToday.Enabled = false;
				vDateTimePickerUpdateTime.Enabled = false;
				if (_DateOk(DateTime.Now) == false)
					vLabelWarnNow.Visible = true;
			}
			else if (vRadioButtonUpdateToday.Checked)
			{
				avTimeUpdateToday.Enabled = true;
				vDateTimePickerUpdateTime.Enabled = false;
				DateTime Now = DateTime.Now;
				if (_DateOk(new DateTime(Now.Year, Now.Month, Now.Day,
					avTimeUpdateToday.Time.Hour,
					avTimeUpdateToday.Time.Minute,
					avTimeUpdateToday.Time.Second)) == false)
					vLabelWarnToday.Visible = true;
			}
			else
			{
				avTimeUpdateToday.Enabled = false;
				vDateTimePickerUpdateTime.Enabled = true;
				if (_DateOk(vDateTimePickerUpdateTime.Value) == false)
					vLabelWarnDate.Visible = true;
			}
		}
		/// <summary>
		/// Saturday, Friday from 17:00 and Sunday before 17:00 are refused. For example, Friday
		/// 16:59 passes, Friday 17:00 fails and Sunday 17:00 passes.
		/// </summary>
		bool _DateOk(DateTime Test)
		{
			if (Test.DayOfWeek == DayOfWeek.Saturday)
				return false;
			else if (Test.DayOfWeek == DayOfWeek.Friday)
			{
				if (Test.Hour >= 17)
					return false;
				else
					return true;
			}
			else if (Test.DayOfWeek == DayOfWeek.Sunday)
			{
				if (Test.Hour >= 17)
					return true;
				else
					return false;
			}
			else
				return true;
		}

		private void vButtonCancel_Click(object sender, EventArgs e)
		{
			Traitment But = new Traitment();
			But.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
			{
				// A null date clears the schedule for this file.
				ParamMajPolaris Params = new ParamMajPolaris(SGBDM.Replicateur.CurrentUser.No_Profil, null, _FileToInstall);
				RepJob Job = new RepJob(new InstUpdatePolaris(Params.ToXml()));
				Job.Priority = DalvaFen.Constantes.RepPriorities.High;
				Job.No_Magasins = new string[0];
				SGBDM.SendToReplicateur(Source, Job);
			};
			But.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
			{
				if (Error == null)
					this.Close();
			};
			But.BeginExecute(this);
		}

		private void vWebBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
		{
			// Every navigation raised after the handler is attached is cancelled and opened in the
			// default browser instead.
			e.Cancel = true;
			System.Diagnostics.Process.Start(e.Url.ToString());
		}

		private void avTimeUpdateToday_DataChanged(object sender, EventArgs e)
		{
			_UpdateIU();
		}

		private void vDateTimePickerUpdateTime_DataChanged(object sender, EventArgs e)
		{
			_UpdateIU();
		}

		private void labelVersion_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start("https://docs.example/documentation/Accueil");
		}
	}
}
