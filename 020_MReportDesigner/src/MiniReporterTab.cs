/*
 * A tab that hosts a MiniReporter and forwards element numbers or an XML filter to it. Requests
 * made while the tab is hidden are kept in two pending fields, and they are applied on the next
 * VisibleChanged that makes the tab visible. Numbers take priority over the filter.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MReportDesigner.Manager;



namespace MReportDesigner
{
    public class MiniReporterTab : ObnoTor.FormFlottante.TabForm
    {
        private MiniReporter miniReporter1;
        /// <summary>
        /// Pending element numbers; null or empty means nothing is waiting.
        /// </summary>
        string[] _strToDo = null;
        string _filterToDo = "";
        private System.ComponentModel.IContainer components;

        public MiniReporterTab()
        {
            this.InitializeComponent();
            // The visibility hook is wired only at run time, so in design mode queued requests are
            // never applied.
            if (Parametre.Params.DesignMode == false)
            {
                this.VisibleChanged += new EventHandler(MiniReporterTab_VisibleChanged);
            }
        }

        void MiniReporterTab_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible == true)
                _StartWork();
        }

        /// <summary>
        /// When numbers are pending, it sends them, empties them and returns, so a filter queued at
        /// the same time waits for a later call.
        /// </summary>
        void _StartWork()
        {
            if (_strToDo != null)
            {
                if (_strToDo.Length > 0)
                {
                    this.miniReporter1.SetNos(_strToDo);
                    _strToDo = new string[0];
                    return;
                }
            }

            if (this._filterToDo != "")
            {
                this.miniReporter1.SetFilter(this._filterToDo);
                this._filterToDo = string.Empty;
            }
        }

        /// <summary>
        /// Replaces any earlier pending numbers rather than adding to them.
        /// </summary>
        public void SetNoElem(params string[] nos)
        {
            this._strToDo = nos;
            if (((Control)this).Visible == true)
            {
                this._StartWork();
            }
        }

        public void SetFilter(string XmlFilter)
        {
            this._filterToDo = XmlFilter;
            if (((Control)this).Visible == true)
            {
                this._StartWork();
            }

        }

        /// <summary>
        /// Applied at once, with no queuing, visible or not.
        /// </summary>
        public void TypeRapport(TypeMiniReport Type)
        {
            this.miniReporter1.TypeReport = Type;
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
            this.miniReporter1 = new MReportDesigner.Manager.MiniReporter();
            this.SuspendLayout();
            // 
            // miniReporter1
            // 
            this.miniReporter1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.miniReporter1.Location = new System.Drawing.Point(0, 0);
            this.miniReporter1.Name = "miniReporter1";
            this.miniReporter1.Size = new System.Drawing.Size(706, 335);
            this.miniReporter1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.miniReporter1, "");
            // 
            // MiniReporterTab
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.miniReporter1);
            this.Name = "MiniReporterTab";
            this.Size = new System.Drawing.Size(706, 335);
            this.Titre = "Analyses";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
        }
    }
}
