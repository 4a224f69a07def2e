/*
 * Holds a MetaParametre for a scheduled task and stores it as XML. The only field the user edits
 * is AppIdResponse, which comes from an AppBind dialog opened by clicking the button or the
 * control itself. LoadFromString falls back to a fresh MetaParametre when parsing throws or
 * returns null, so SaveToString always has an object to serialise. PostData does nothing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ObnoTor;
using Parametrage.AppAccess;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using VegaControl;
using solsaVex.Tache;

namespace ElneVel.CronTabConfControls;

public class ArgsMeta : VUserControl, ICronConfControl
{
    private IContainer components;

    private VButton vJumelage;

    private VTooltip vTooltip1;

    private MetaParametre _MetaParametre = new MetaParametre();

    public ArgsMeta()
    {
        InitializeComponent();
    }

    public void LoadFromString(string XML)
    {
        try
        {
            _MetaParametre = SerializableXml<MetaParametre>.LoadFromXML(XML);
        }
        catch
        {
            _MetaParametre = new MetaParametre();
        }

        if (_MetaParametre == null)
        {
            _MetaParametre = new MetaParametre();
        }
    }

    public void PostData(string NoProfil)
    {
    }

    public string SaveToString()
    {
        return _MetaParametre.ToXml();
    }

    private void ArgsMeta_Click(object sender, EventArgs e)
    {
        var appBind = new AppBind();
        appBind.FormClosed += delegate (object snd, FormClosedEventArgs ea)
        {
            // The result is read only when the dialog closes; a null BindResult leaves the
            // previous AppIdResponse in place.
            if (appBind.BindResult != null)
            {
                _MetaParametre.AppIdResponse = appBind.BindResult;
            }
        };
        appBind.ShowOwned(FindForm());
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
        vTooltip1 = new VegaControl.VTooltip();
        vJumelage = new VegaControl.VButton();
        base.SuspendLayout();
        this.vJumelage.IconSize = 32;
        this.vJumelage.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
        this.vJumelage.ImageFromIconPack = "propa_in";
        this.vJumelage.Location = new System.Drawing.Point(0, 0);
        this.vJumelage.MultiLineLabel = true;
        this.vJumelage.Name = "vJumelage";
        this.vJumelage.Size = new System.Drawing.Size(442, 101);
        this.vJumelage.TabIndex = 0;
        this.vJumelage.Text = "Jumelage";
        this.vJumelage.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
        this.vTooltip1.SetToolTip(this.vJumelage, "");
        this.vJumelage.UseVisualStyleBackColor = true;
        this.vJumelage.Click += new System.EventHandler(ArgsMeta_Click);
        this.vTooltip1.AutoPopDelay = 5000;
        this.vTooltip1.ToolTipTitle = "";
        this.vTooltip1.UseAnimation = true;
        base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.SystemColors.Control;
        base.Controls.Add(this.vJumelage);
        base.Name = "ArgsMeta";
        base.Size = new System.Drawing.Size(720, 467);
        this.vTooltip1.SetToolTip(this, "");
        this.Click += new System.EventHandler(this.ArgsMeta_Click);
        base.ResumeLayout(false);
    }
}
