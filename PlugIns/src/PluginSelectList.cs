using System;
using System.ComponentModel;

namespace PlugIns
{
    /// <summary>
    /// Envoi d'une sélection tirée d'une analyse (un filtre XML) vers la fenêtre d'un plug-in qui la reçoit.
    /// Chaque type dit quelle fenêtre la reçoit (Assembly, SActionName), quelle catégorie de filtre
    /// est remplie (FiltreId, sur FiltreTables) et de quels éléments d'analyse (UIDs) les clés viennent.
    /// </summary>
    public static class PluginSelectList
    {
        public enum TypeParam
        {
            [Description("Liste de clients")]
            [TypeParamConvertor("Clients", "Clients.ListeClients", "Client", "membre")]
            Filtre
        }

        /// <summary>
        /// Fenêtre qui reçoit la sélection.
        /// </summary>
        public interface ISAction
        {
            void ImporteXMLFilter(string XmlFilter);
        }

        [AttributeUsage(AttributeTargets.Field)]
        public class TypeParamConvertorAttribute : Attribute
        {
            public readonly string Assembly;
            public readonly string SActionName;
            public readonly string FiltreId;
            public readonly string FiltreTables;
            public readonly string[] UIDs;

            public TypeParamConvertorAttribute(string Assembly, string SActionName, string FiltreId, string FiltreTables, params string[] UIDs)
            {
                this.Assembly = Assembly;
                this.SActionName = SActionName;
                this.FiltreId = FiltreId;
                this.FiltreTables = FiltreTables;
                this.UIDs = UIDs;
            }
        }
    }
}
