namespace ElneVel.CronTabConfControls
{
    partial class ArgsGDefectueux
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ArgsGDefectueux
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "ArgsGDefectueux";
            this.Size = new System.Drawing.Size(660, 467);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
