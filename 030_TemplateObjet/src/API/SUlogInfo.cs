/*
 * Copies a ULog's identifiers and state into an XML-serializable ULogInfo dated today, then builds
 * links to view that log: GetLien embeds the object as XML encoded through Base64URLExtension, and
 * GetLienURL builds a query string.
 */
using logger;
using System;
using System.Text;

namespace TemplateObjet.API
{
	public class ULogInfo : SerializableXml<ULogInfo>
	{
		public string CtxLogId;
		public string CtxID;
		public bool HasErrors;
		public bool HasWarning;
		/// <summary>
		/// -1 means no NUR; GetLienURL adds nurid only when it is zero or more.
		/// </summary>
		public int NUR=-1;
		public LogLevel MaxLogLevel;
		public string LogName;
		public string User;
		public bool DebugMode;
		public DateTime? Date;
		
		public ULogInfo(){}

		public ULogInfo(ULog ULog)
		{
			CtxLogId = ULog.CtxLogId;
			CtxID = ULog.CtxID;
			HasErrors = ULog.HasErrors;
			HasWarning = ULog.HasWarning;
			MaxLogLevel = ULog.MaxLogLevel;
			LogName = ULog.Name;
			User = ULog.User;
			DebugMode = ULog.DebugMode;
			NUR = ULog.NUR;
			Date = DateTime.Now.Date;
		}
		public string GetLien()
		{
			return string.Format("<a href =\"action=plugin(Utilitaires)do(journal|{0})\">Cliquer ici pour visualiser le journal : {1}</a> ", Base64URLExtension.ToBase64UrlString(Encoding.UTF8.GetBytes(this.ToXml())), LogName);
		}
		public string GetLienURL(bool AllProcess=false)
		{
			var lInfoLien = "/ijournaux";
			// Per-log links combine journalid, dateid (four-digit year, two-digit month and day)
			// and nurid; AllProcess uses processid alone.
			var lId = AllProcess == false 
			?	(	(CtxID != null ? "journalid=" + Uri.EscapeDataString(CtxID) : "") +
					(Date != null ? "&dateid=" + string.Format("{0:0000}-{1:00}-{2:00}", Date.Value.Year, Date.Value.Month, Date.Value.Day) : "") +
					(NUR >= 0 ? "&nurid=" + NUR.ToString() : "")
				)
			: 	CtxLogId != null ? "processid=" + Uri.EscapeDataString(CtxLogId) : "";

			// TrimStart drops a leading & left when CtxID is null, e.g. NUR 3 alone gives
			// "/ijournaux?embedded=yes&nurid=3".
			return lInfoLien + "?embedded=yes" + (lId == "" ? "" : "&" + lId.TrimStart('&'));
		}
	}

	public static class SUlogInfo
	{
		public static ULogInfo GetUlogInfo(this ULog variable)
		{
			return new ULogInfo(variable);
		}
		public static string GetLien(this ULog variable)
		{
			return new ULogInfo(variable).GetLien();
		}
	}
}
