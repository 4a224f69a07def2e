/*
 * Three option holders, each deriving from SerializableXml closed over its own type and exposing
 * its settings as public fields. Field initializers set the defaults, so an instance built without
 * input already has empty strings and non-null VNWURL objects.
 */
using System;
using System.Collections.Generic;
using NetworkLayer.Utilitaires;
using TemplateObjet;

namespace velleMex
{
	public class CronArgsComarch : SerializableXml <CronArgsComarch>
	{
		public bool Compression;
		public bool ExportCde;
		public VNWURL URL = new VNWURL ();
		public string No_Param_Referencier1 = "";
		public string No_Param_Referencier2 = "";
		public List<string> ListMagasin = new List<string>();
		public string EmailAddress = "";
		public string EmailSubject = "";

		public VNWURL URL2 = new VNWURL();
		public string EmailAddress2 = "";

		/// <summary>
		/// Both flags start true, while the other booleans in these classes start false.
		/// </summary>
		public bool NonReTelechargement = true;
		public bool Exportation = true;
	}

    public class CronArgsJaldadexTopVente: SerializableXml<CronArgsJaldadexTopVente>
    {
        public VNWURL URL = new VNWURL();
        public VNWURL URL2 = new VNWURL();
    }

    public class CronArgsJaldadex : SerializableXml<CronArgsJaldadex>
    {
        public bool ExportCde;
        public bool ExportVente;
        public bool ExportStock;
        public bool ExportReste;
        public bool Compta = false;
        /// <summary>
        /// Unlike the ListMagasin of CronArgsComarch, this list has no initializer and stays null
        /// until it is assigned.
        /// </summary>
        public List<String> ListMagasin;
        public bool ExportMigrate = false;
        public bool Compression;
        public VNWURL URL = new VNWURL();
        
        public String No_Param_Referencier = "";
        public int NJour = 5;

        public string EmailAddress = "";
        public string EmailSubject = "";
    }
}
