/*
 * Edits the arguments of a scheduled client-balance task by pairing a balance-options designer
 * with an output-report panel. LoadFromString deserialises XML into _data and pushes its two parts
 * into those child controls. SaveToString rebuilds _data from the controls and serialises it.
 * PostData forwards the profile number to the report panel.
 */
using System.ComponentModel;
using ElneVel.LocalControls;
using EditionsSpec.BalanceClients;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using VegaControl;

namespace ElneVel.CronTabConfControls;

public class ArgsBalanceClientsConf : VUserControl, ICronConfControl
{
	private BalanceClientsCronArgs _data;

	private IContainer components;

	private BalanceClientsArgsDesigner balanceClientsArgsDesigner1;

	private VRetractGroup2 vRetractGroup21;

	private VRetractGroup2 vRetractGroup22;

	private CronReportConfig cronReportConfig1;

	public ArgsBalanceClientsConf()
	{
		InitializeComponent();
	}

	public void PostData(string NoProfil)
	{
		cronReportConfig1.PostData(NoProfil);
	}

	public string SaveToString()
	{
		_data = new BalanceClientsCronArgs();
		_data.BalanceOptions = balanceClientsArgsDesigner1.Args;
		_data.ReportOptions = cronReportConfig1.Value;
		// When the report panel yields no options, an empty string is returned instead of XML,
		// even if balance options were set.
		if (_data.ReportOptions == null)
		{
			return "";
		}
		return _data.ToXml();
	}

	public void LoadFromString(string XML)
	{
		if (XML != "")
		{
			_data = SerializableXml<BalanceClientsCronArgs>.LoadFromXML(XML);
			// A null load result falls back to default arguments, the same as empty input.
			if (_data == null)
			{
				_data = new BalanceClientsCronArgs();
			}
		}
		else
		{
			_data = new BalanceClientsCronArgs();
		}
		balanceClientsArgsDesigner1.Args = _data.BalanceOptions;
		cronReportConfig1.Value = _data.ReportOptions;
		balanceClientsArgsDesigner1.Populate();
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		EditionsSpec.BalanceClients.BalanceClientsArgs args = new EditionsSpec.BalanceClients.BalanceClientsArgs();
		this.balanceClientsArgsDesigner1 = new ElneVel.LocalControls.BalanceClientsArgsDesigner();
		this.vRetractGroup21 = new VegaControl.VRetractGroup2();
		this.vRetractGroup22 = new VegaControl.VRetractGroup2();
		this.cronReportConfig1 = new ElneVel.LocalControls.CronReportConfig();
		this.vRetractGroup21.vPanelContainer.SuspendLayout();
		this.vRetractGroup21.SuspendLayout();
		this.vRetractGroup22.vPanelContainer.SuspendLayout();
		this.vRetractGroup22.SuspendLayout();
		base.SuspendLayout();
		this.balanceClientsArgsDesigner1.Args = args;
		this.balanceClientsArgsDesigner1.BackColor = System.Drawing.SystemColors.Control;
		this.balanceClientsArgsDesigner1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.balanceClientsArgsDesigner1.Location = new System.Drawing.Point(0, 0);
		this.balanceClientsArgsDesigner1.MinimumSize = new System.Drawing.Size(553, 448);
		this.balanceClientsArgsDesigner1.Name = "balanceClientsArgsDesigner1";
		this.balanceClientsArgsDesigner1.Size = new System.Drawing.Size(557, 459);
		this.balanceClientsArgsDesigner1.TabIndex = 0;
		this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
		this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
		this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
		this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
		this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
		this.vRetractGroup21.Name = "vRetractGroup21";
		this.vRetractGroup21.Size = new System.Drawing.Size(558, 480);
		this.vRetractGroup21.TabIndex = 1;
		this.vRetractGroup21.Title = "Paramètre de la balance clients à éditer";
		this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
		this.vRetractGroup21.vPanelContainer.Controls.Add(this.balanceClientsArgsDesigner1);
		this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 21);
		this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
		this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(557, 459);
		this.vRetractGroup21.vPanelContainer.TabIndex = 2;
		this.vRetractGroup22.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
		this.vRetractGroup22.BackColor = System.Drawing.SystemColors.Control;
		this.vRetractGroup22.Dock = System.Windows.Forms.DockStyle.Top;
		this.vRetractGroup22.Location = new System.Drawing.Point(0, 480);
		this.vRetractGroup22.MinimumSize = new System.Drawing.Size(1, 1);
		this.vRetractGroup22.Name = "vRetractGroup22";
		this.vRetractGroup22.Size = new System.Drawing.Size(558, 503);
		this.vRetractGroup22.TabIndex = 2;
		this.vRetractGroup22.Title = "Configuration de la sortie";
		this.vRetractGroup22.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
		this.vRetractGroup22.vPanelContainer.Controls.Add(this.cronReportConfig1);
		this.vRetractGroup22.vPanelContainer.Location = new System.Drawing.Point(18, 21);
		this.vRetractGroup22.vPanelContainer.Name = "_vPanelContainer";
		this.vRetractGroup22.vPanelContainer.Size = new System.Drawing.Size(557, 482);
		this.vRetractGroup22.vPanelContainer.TabIndex = 2;
		this.cronReportConfig1.BackColor = System.Drawing.SystemColors.Control;
		this.cronReportConfig1.CustomReportXMLOptions = "";
		this.cronReportConfig1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.cronReportConfig1.Filename = "";
		this.cronReportConfig1.Location = new System.Drawing.Point(0, 0);
		this.cronReportConfig1.MinimumSize = new System.Drawing.Size(400, 503);
		this.cronReportConfig1.Name = "cronReportConfig1";
		this.cronReportConfig1.ReportFilterActived = false;
		this.cronReportConfig1.ReportFormatage = true;
		this.cronReportConfig1.SaisieFilename = true;
		this.cronReportConfig1.Size = new System.Drawing.Size(557, 503);
		this.cronReportConfig1.TabIndex = 0;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.AutoScroll = true;
		base.Controls.Add(this.vRetractGroup22);
		base.Controls.Add(this.vRetractGroup21);
		this.MinimumSize = new System.Drawing.Size(575, 560);
		base.Name = "ArgsBalanceClientsConf";
		base.Size = new System.Drawing.Size(558, 560);
		this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
		this.vRetractGroup21.ResumeLayout(false);
		this.vRetractGroup21.PerformLayout();
		this.vRetractGroup22.vPanelContainer.ResumeLayout(false);
		this.vRetractGroup22.ResumeLayout(false);
		this.vRetractGroup22.PerformLayout();
		base.ResumeLayout(false);
	}
}
