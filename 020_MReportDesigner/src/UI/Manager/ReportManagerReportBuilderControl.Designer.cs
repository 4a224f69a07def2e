namespace MReportDesigner.UI.Manager {
	partial class ReportManagerReportBuilderControl {
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
	}
}
