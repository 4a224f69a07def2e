using System;
using TemplateObjet.API;

namespace MReportDesigner.CustomReportEditor
{
    /// <summary>
    /// Correspond au retour json des infos d'un rev sur une def
    /// </summary>
    public class FileDefRelease
    {
        //date	id	user	rels	log	pub	def	uid
        public DateTime date;
        /// <summary>
        /// Field names must match the server's JSON keys for JavaScriptSerializer to fill them.
        /// Empty defaults keep absent keys from ending up as null.
        /// </summary>
        public string id = "";
        public string user = "";
        public string rels = "";
        public string log = "";
        public string pub = "";
        public string def = "";
        public string uid = "";
    }

    public class IdNameJson
    {
        public string Id;
        public string Name;

        public IdNameJson()
        {
        }

        public IdNameJson(string Id, string Name)
        {
            this.Id = Id;
            this.Name = Name;
        }

        /// <summary>
        /// Returns Name so that list controls show the release name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

}
