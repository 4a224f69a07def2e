/*
 * Plain data classes for a catalogue of applications: AppStore holds an array of AppInfo entries,
 * whose Newtonsoft.Json attributes make Type serialize as a camelCase string and Version as a
 * version string. Each entry's Url is computed from its Id and Type unless one is set explicitly.
 */
using System;

namespace norroZo.Core
{
    public class AppStore
    {
        public AppInfo[] Products { get; set; } = new AppInfo[] { };
    }

    public class AppInfo
    {
        public enum AppType
        {
            App,
            Api,
            Base
        }

        public string Id { get; set; } = "";
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter), typeof(Newtonsoft.Json.Serialization.CamelCaseNamingStrategy))]
        public AppType Type { get; set; } = AppType.Api;
        public string Title { get; set; } = "";
        public string Description { get; set; } = "";
        [Newtonsoft.Json.JsonConverter(typeof(Newtonsoft.Json.Converters.VersionConverter))]
        public Version Version { get; set; }
        public string[] Api { get; set; } = new string[] { };
        /// <summary>
        /// With no explicit value, an App with Id "Billing" gets "/billing/" (lowercased) and any
        /// other type gets "/api/Billing/" (case kept); an empty Id gives "//" or "/api//".
        /// </summary>
        public string Url { get => _Url ?? (Type == AppType.App ? "/" + Id.ToLower() + "/" : "/api/" + Id + "/"); set => _Url = value; }
        public bool SupportLauncherMode { get; set; } = true;
        public string Need { get; set; }
        public int RestrictByLicence { get; set; }
        public string RestrictByLicenceOption { get; set; }
        public bool OnlyOnRoot { get; set; }

        public bool LegacyConnect { get; set; }

        private string _Url;

        public override string ToString() => Id;
    }
}
