/*
 * Plugin that declares the connection and replication settings shown in the parameter screen,
 * applies two of their values to the global replicator and connection list, and answers the
 * "journal" message action by opening the journal viewer. It contributes no entries of its own.
 */
using PlugIns;
using logger;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using LoadResources;

namespace LienSGBDM
{
	public class PlugInfosUtils : PlugIns.Plugin
	{
		public override void SetParamsList(ParamsSet Params)
		{
			base.SetParamsList(Params);
			// Paramètre de connexion généraux
			Params.AddCategory(new ParamCategory("", "System", LoadPack.Translate("Paramétrage"), "paramSysteme"));
			Params.AddCategory(new ParamCategory("System", "Replication", LoadPack.Translate("Service de réplication"), ""));
			Params.AddCategory(new ParamCategory("System", "Network", LoadPack.Translate("Options réseau"), ""));
			Params.AddCategory(new ParamCategory("Replication", "RepConnect", 1000, LoadPack.Translate("Réplicateur usuel"), ""));
			// Only this setting is stored with ParamLocation.Local, the rest use Normal; its help
			// text states that 0 means 12 hours.
			Params.AddParam(new Param("Replication", "IdleMaxTime", LoadPack.Translate("Temps maximum d'inactivité"), ParamType.Entier, 20, ParamLocation.Local, LoadPack.Translate("Définit le temps d'inactivité maximum en minutes au bout duquel le profil est déconnecté pour des raisons de sécurité. 0 = 12 heures")));
			Params.AddParam(new Param("Network", "ParamsProxy", LoadPack.Translate("Mandataire, si existant"), ParamType.Texte, "", ParamLocation.Normal, LoadPack.Translate("URL complète du mandataire, si votre réseau en est pourvu et que vous ne pouvez pas le contourner")));
			Params.AddParam(new Param("RepConnect", "ParamsRepLinkHost", LoadPack.Translate("Adresse ou nom d'hôte"), ParamType.Texte, "localhost", ParamLocation.Normal, LoadPack.Translate("Indiquez ici l'adresse IP ou le nom de la machine qui héberge votre service de réplication")));
			Params.AddParam(new Param("RepConnect", "ParamsRepLinkPort", LoadPack.Translate("Port du service"), ParamType.Texte, "3000", ParamLocation.Normal, LoadPack.Translate("Indiquez ici le port du service sur la machine distante")));
			Params.AddParam(new Param("RepConnect", "ParamsRepLinkActivateZip", LoadPack.Translate("Activer le support de compression"), ParamType.Booleen, false, ParamLocation.Normal, LoadPack.Translate("En cochant cette case, le terminal d'accès dialoguera avec votre service de réplication en mode compressé")));
			Params.AddParam(new Param("Replication", "ParamsRepAutoReconnect", LoadPack.Translate("Reconnexion automatique"), ParamType.Booleen, false, ParamLocation.Normal, LoadPack.Translate("Cochez cette case si vous désirez que lors d'une déconnexion, le logiciel vous propose de vous reconnecter...")));
			Params.AddParam(new Param("Replication", "ParamsRepAutoReconnectAskPassword", LoadPack.Translate("Reconnexion automatique : demander le mot de passe"), ParamType.Booleen, true, ParamLocation.Normal, LoadPack.Translate("Cochez cette case si vous désirez que lors d'une reconnexion automatique, le logiciel vous demande le mot de passe...")));
			// Makes the ask-password option depend on ParamsRepAutoReconnect being true.
			Params.AddDependency(new ParamDependency("ParamsRepAutoReconnectAskPassword", "ParamsRepAutoReconnect", true));

			Params.AddCategory(new ParamCategory("Replication", "RepConnectAuto", LoadPack.Translate("Connexion automatique"), ""));
			Params.AddParam(new Param("RepConnectAuto", "ParamsAutoConnect", 1000, LoadPack.Translate("Se connecter automatiquement"), ParamType.Booleen, false, ParamLocation.Normal, LoadPack.Translate("Cochez cette case pour se connecter automatiquement au démarrage du logiciel")));
			Params.AddParam(new Param("RepConnectAuto", "ParamsAutoConnectProfil", 1001, LoadPack.Translate("Nom du profil"), ParamType.Texte, "", ParamLocation.Normal, LoadPack.Translate("Spécifiez le nom d'utilisateur à utiliser pour la connexion")));
			Params.AddParam(new Param("RepConnectAuto", "ParamsAutoConnectPassword", 1002, LoadPack.Translate("Mot de passe"), ParamType.MotDePasse, "", ParamLocation.Normal, LoadPack.Translate("Mot de passe associé à l'utilisateur")));
			// Read back by ApplyParams as the connection list's concurrent connection limit;
			// defaults to 4.
			Params.AddParam(new Param("Replication", "ParamsRepSQLLinks", 1003, LoadPack.Translate("Nombre de liens SQL"), ParamType.Entier, 4, ParamLocation.Normal, LoadPack.Translate("Plus ce nombre est grand (par exemple 5), et plus l'utilisation du programme sera fluide. Demandez à votre administrateur réseau en cas de doute.")));
			// Profile and password only apply when ParamsAutoConnect is true.
			Params.AddDependency(new ParamDependency("ParamsAutoConnectProfil", "ParamsAutoConnect", true));
			Params.AddDependency(new ParamDependency("ParamsAutoConnectPassword", "ParamsAutoConnect", true));
		}
		public override void ApplyParams(IParamsValues ParamsValues)
		{
			base.ApplyParams(ParamsValues);
			// The password is kept for reconnection only when the user is not asked for it: asking
			// set to true gives StorePassword false. Values are read by key, so these keys must
			// match those registered in SetParamsList.
			SGBDM.Replicateur.StorePassword = !ParamsValues.GetBool("ParamsRepAutoReconnectAskPassword");
			SGBDM.ListeConnexions.MaxConcurrentConnect = ParamsValues.GetInt32("ParamsRepSQLLinks");
		}
		protected override string GetName()
		{
			return "Utilitaires";
		}
		protected override PluginEntry[] GetEntries()
		{
			// Empty array: the plugin adds no entries.
			return new PluginEntry[]{};
		}
		/// <summary>
		/// Permet d'appeler la visu des journaux
		/// </summary>
		public override bool MsgActionProcess(object msgWindow, string[] args, MsgActionEndCallback endCallback)
		{
			// Actions the base plugin handles take precedence.
			if (base.MsgActionProcess(msgWindow, args, endCallback))
				return true;

			System.Windows.Forms.Form frm = msgWindow as System.Windows.Forms.Form;
			MsgActionEndCallbackArgs endArgs = new MsgActionEndCallbackArgs(false);

			// Expected form: args[0] is "journal" and args[1] is a Base64URL string of UTF-8
			// ULogInfo XML.
			if (args.Length > 0 && args[0] == "journal")
			{
				var o = SerializableXml<ULogInfo>.LoadFromXML(System.Text.Encoding.UTF8.GetString(logger.Base64URLExtension.FromBase64UrlString(args[1])));
				// Opens without the question prompt and without closing the window; when CtxID is
				// null the whole process is shown instead of a single journal.
				Journal.ViewJournal(o, frm, false, o.CtxID != null ? false : true, false);
				return true;
			}
			return false;
		}
	}
}
