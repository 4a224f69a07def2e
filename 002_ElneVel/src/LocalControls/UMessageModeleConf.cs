/*
 * Edits an outgoing message model: recipients, attachment file name and compression flag, body,
 * and subject. SetValue fills the fields from a UMessageModele, or from the sanitizer's
 * Sanitize(null) result when no model is given. It shows the attachment group only when the
 * sanitizer produces an attachment. GetValue builds a new UMessageModele from the fields. The
 * ISendResultCronTask overloads read MsgOut and MsgSanitizer, but write back only MsgOut.
 */
using AvControl;
using ObnoTor;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionBase.Utilitaire.TacheCron;
using System.ComponentModel;
using VegaControl;
using VegaControl.Templates;

namespace ElneVel.LocalControls;

public class UMessageModeleConf : VUserControl
{
	private IContainer components;

	private IMailDestinataires iMailDestinataires1;

	private VGroupBox vGroupBox1;

	private VGroupBox vGroupBox2;

	private IMailBodyComposer iMailBodyComposer1;

	private VGroupBox vGroupBoxPJ;

	private VTextBox vTextBoxFilename;

	private VCheckBox vCheckBoxCompress;

	private VLabel vLabel1;

	private VExplainations vExplainations1;

	private VGroupBox vGroupBox3;

	private VTextBox iMailSujet;

	public UMessageModeleConf()
	{
		InitializeComponent();
	}

	public bool CheckData()
	{
		bool result = true;
		// Only the recipient list is checked; an empty string fails and attaches a VCtrlHotSpot to
		// the recipients control.
		if (iMailDestinataires1.GetDestinatairesList() == "")
		{
			new VCtrlHotSpot(iMailDestinataires1, 150994945);
			result = false;
		}
		return result;
	}

	public void SetValue(ISendResultCronTask cronArgs)
	{
		if (cronArgs == null)
		{
			// A null task clears every field and leaves the attachment group visible.
			SetValue(null, null);
		}
		else
		{
			SetValue(cronArgs.MsgOut, cronArgs.MsgSanitizer);
		}
	}

	public void GetValue(ISendResultCronTask cronArgs)
	{
		if (cronArgs != null)
		{
			// The task's MsgSanitizer is not touched, and a null task is ignored.
			cronArgs.MsgOut = GetValue();
		}
	}

	public void SetValue(UMessageModele msgModele, UMessageSanitizer msgSanitizer = null)
	{
		if (msgModele == null && msgSanitizer != null)
		{
			// With no model, the sanitizer supplies the default one; if that also returns null,
			// the fields are cleared below.
			msgModele = msgSanitizer.Sanitize(null);
		}
		if (msgModele == null)
		{
			iMailDestinataires1.SetDestinatairesList("");
			vTextBoxFilename.Text = "";
			vCheckBoxCompress.Checked = false;
			iMailBodyComposer1.Value = "";
			iMailSujet.Text = "";
		}
		else
		{
			iMailDestinataires1.SetDestinatairesList(msgModele.GetRecipients());
			vTextBoxFilename.Text = msgModele.AttachmentName;
			vCheckBoxCompress.Checked = msgModele.ZipAttachement;
			iMailBodyComposer1.Value = msgModele.BigBody;
			iMailSujet.Text = msgModele.Subject;
		}
		if (msgSanitizer != null)
		{
			vGroupBoxPJ.Visible = msgSanitizer.ProduceAttachment;
		}
		else
		{
			// Without a sanitizer, the attachment settings are always shown.
			vGroupBoxPJ.Visible = true;
		}
	}

	public UMessageModele GetValue()
	{
		UMessageModele uMessageModele = new UMessageModele();
		// Recipients are passed as the single string produced by the recipients control; a new
		// model is returned even when every field is empty.
		uMessageModele.AddRecipients(iMailDestinataires1.GetDestinatairesList());
		uMessageModele.AttachmentName = vTextBoxFilename.Text;
		uMessageModele.ZipAttachement = vCheckBoxCompress.Checked;
		uMessageModele.BigBody = iMailBodyComposer1.Value;
		uMessageModele.Subject = iMailSujet.Text;
		return uMessageModele;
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
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElneVel.LocalControls.UMessageModeleConf));
		this.vGroupBox1 = new VegaControl.VGroupBox();
		this.vGroupBox2 = new VegaControl.VGroupBox();
		this.iMailBodyComposer1 = new AvControl.IMailBodyComposer();
		this.vGroupBoxPJ = new VegaControl.VGroupBox();
		this.vExplainations1 = new VegaControl.Templates.VExplainations();
		this.vCheckBoxCompress = new VegaControl.VCheckBox();
		this.vLabel1 = new VegaControl.VLabel();
		this.vGroupBox3 = new VegaControl.VGroupBox();
		this.vTextBoxFilename = new VegaControl.VTextBox();
		this.iMailSujet = new VegaControl.VTextBox();
		this.iMailDestinataires1 = new AvControl.IMailDestinataires();
		this.vGroupBox1.SuspendLayout();
		this.vGroupBox2.SuspendLayout();
		this.vGroupBoxPJ.SuspendLayout();
		this.vGroupBox3.SuspendLayout();
		base.SuspendLayout();
		this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
		this.vGroupBox1.Controls.Add(this.iMailDestinataires1);
		this.vGroupBox1.Dock = System.Windows.Forms.DockStyle.Top;
		this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
		this.vGroupBox1.Name = "vGroupBox1";
		this.vGroupBox1.Size = new System.Drawing.Size(559, 85);
		this.vGroupBox1.TabIndex = 1;
		this.vGroupBox1.TabStop = false;
		this.vGroupBox1.Text = "Envoyer les données à :";
		this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
		this.vGroupBox2.Controls.Add(this.iMailBodyComposer1);
		this.vGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
		this.vGroupBox2.Location = new System.Drawing.Point(0, 253);
		this.vGroupBox2.Name = "vGroupBox2";
		this.vGroupBox2.Size = new System.Drawing.Size(559, 302);
		this.vGroupBox2.TabIndex = 2;
		this.vGroupBox2.TabStop = false;
		this.vGroupBox2.Text = "Message accompagnant les données";
		this.iMailBodyComposer1.BackColor = System.Drawing.SystemColors.Control;
		this.iMailBodyComposer1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.iMailBodyComposer1.Location = new System.Drawing.Point(3, 16);
		this.iMailBodyComposer1.Name = "iMailBodyComposer1";
		this.iMailBodyComposer1.Size = new System.Drawing.Size(553, 283);
		this.iMailBodyComposer1.TabIndex = 0;
		this.iMailBodyComposer1.Value = "";
		this.vGroupBoxPJ.BackColor = System.Drawing.SystemColors.Control;
		this.vGroupBoxPJ.Controls.Add(this.vExplainations1);
		this.vGroupBoxPJ.Controls.Add(this.vTextBoxFilename);
		this.vGroupBoxPJ.Controls.Add(this.vCheckBoxCompress);
		this.vGroupBoxPJ.Controls.Add(this.vLabel1);
		this.vGroupBoxPJ.Dock = System.Windows.Forms.DockStyle.Top;
		this.vGroupBoxPJ.Location = new System.Drawing.Point(0, 85);
		this.vGroupBoxPJ.Name = "vGroupBoxPJ";
		this.vGroupBoxPJ.Size = new System.Drawing.Size(559, 126);
		this.vGroupBoxPJ.TabIndex = 3;
		this.vGroupBoxPJ.TabStop = false;
		this.vGroupBoxPJ.Text = "Fichiers de données";
		this.vExplainations1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
		this.vExplainations1.ColorFix = true;
		this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
		this.vExplainations1.Image = null;
		this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
		this.vExplainations1.Location = new System.Drawing.Point(9, 55);
		this.vExplainations1.Name = "vExplainations1";
		this.vExplainations1.Size = new System.Drawing.Size(544, 68);
		this.vExplainations1.TabIndex = 3;
		this.vExplainations1.Text = resources.GetString("vExplainations1.Text");
		this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		this.vCheckBoxCompress.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.vCheckBoxCompress.AutoSize = true;
		this.vCheckBoxCompress.ImageFromIconPack = null;
		this.vCheckBoxCompress.Location = new System.Drawing.Point(412, 15);
		this.vCheckBoxCompress.Name = "vCheckBoxCompress";
		this.vCheckBoxCompress.Size = new System.Drawing.Size(141, 17);
		this.vCheckBoxCompress.TabIndex = 1;
		this.vCheckBoxCompress.Text = "Compresser les données";
		this.vCheckBoxCompress.UseVisualStyleBackColor = false;
		this.vLabel1.Location = new System.Drawing.Point(6, 15);
		this.vLabel1.Name = "vLabel1";
		this.vLabel1.Size = new System.Drawing.Size(333, 14);
		this.vLabel1.TabIndex = 0;
		this.vLabel1.Text = "Nom du/des fichier(s) à générer :";
		this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
		this.vGroupBox3.Controls.Add(this.iMailSujet);
		this.vGroupBox3.Dock = System.Windows.Forms.DockStyle.Top;
		this.vGroupBox3.Location = new System.Drawing.Point(0, 211);
		this.vGroupBox3.Name = "vGroupBox3";
		this.vGroupBox3.Size = new System.Drawing.Size(559, 42);
		this.vGroupBox3.TabIndex = 3;
		this.vGroupBox3.TabStop = false;
		this.vGroupBox3.Text = "Sujet du message";
		this.vTextBoxFilename.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.vTextBoxFilename.ForceColor = false;
		this.vTextBoxFilename.Location = new System.Drawing.Point(12, 32);
		this.vTextBoxFilename.Name = "vTextBoxFilename";
		this.vTextBoxFilename.Size = new System.Drawing.Size(541, 20);
		this.vTextBoxFilename.SupportTransparency = false;
		this.vTextBoxFilename.TabIndex = 2;
		this.vTextBoxFilename.TextInterieur = "";
		this.iMailSujet.BackColor = System.Drawing.SystemColors.Window;
		this.iMailSujet.Dock = System.Windows.Forms.DockStyle.Fill;
		this.iMailSujet.ForceColor = false;
		this.iMailSujet.Location = new System.Drawing.Point(3, 16);
		this.iMailSujet.Name = "iMailSujet";
		this.iMailSujet.Size = new System.Drawing.Size(553, 20);
		this.iMailSujet.SupportTransparency = false;
		this.iMailSujet.TabIndex = 0;
		this.iMailSujet.TextInterieur = "";
		this.iMailDestinataires1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.iMailDestinataires1.BackColor = System.Drawing.SystemColors.Control;
		this.iMailDestinataires1.Location = new System.Drawing.Point(6, 19);
		this.iMailDestinataires1.MinimumSize = new System.Drawing.Size(300, 68);
		this.iMailDestinataires1.Name = "iMailDestinataires1";
		this.iMailDestinataires1.Size = new System.Drawing.Size(547, 68);
		this.iMailDestinataires1.TabIndex = 0;
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.BackColor = System.Drawing.SystemColors.Control;
		base.Controls.Add(this.vGroupBox2);
		base.Controls.Add(this.vGroupBox3);
		base.Controls.Add(this.vGroupBoxPJ);
		base.Controls.Add(this.vGroupBox1);
		base.Name = "UMessageModeleConf";
		base.Size = new System.Drawing.Size(559, 555);
		this.vGroupBox1.ResumeLayout(false);
		this.vGroupBox2.ResumeLayout(false);
		this.vGroupBoxPJ.ResumeLayout(false);
		this.vGroupBoxPJ.PerformLayout();
		this.vGroupBox3.ResumeLayout(false);
		this.vGroupBox3.PerformLayout();
		base.ResumeLayout(false);
	}
}
