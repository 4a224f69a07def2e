/*
 * Creates the settings editor of a cron task as the program does: it loads the plug-ins, finds the
 * entry for the task type, and instantiates the editor type named there. It then checks that the
 * editor reads task arguments from XML and writes them back, and that unreadable input falls back
 * to today's date.
 */
using System;
using System.Linq;
using evroBex;
using PlugIns;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// The settings editors of 026's cron tasks, created from the type name that evroBex's plug-in gives.
	/// </summary>
	public class EditeursCronTests
	{
		static ICronConfControl Editeur(Type Tache)
		{
			PluginManager m = new PluginManager();
			// Plug-ins are loaded from the assembly containing PlugInfos and initialised before
			// their entries are listed.
			m.LoadPlugins(typeof(PlugInfos).Assembly, true);
			m.InitPlugins();
			// Single throws unless exactly one cron entry names this task type.
			PluginCronTache entree = m.GetAllEntries().OfType<PluginCronTache>().Single(e => e.CallEntry == Tache);
			// Passing true makes Type.GetType throw when the editor's type name cannot be
			// resolved, instead of handing null to Activator.
			return (ICronConfControl)Activator.CreateInstance(Type.GetType(entree.VisualConfigObjectType, true));
		}

		[Fact]
		public void L_editeur_du_grand_total_periode_relit_et_reecrit_la_date_de_reference()
		{
			CronArgsGrandTotalPeriode args = new CronArgsGrandTotalPeriode();
			args.DateRef = new DateTime(2026, 3, 1);
			ICronConfControl editeur = Editeur(typeof(TacheCronArgsGrandTotalPeriode));
			// Round trip: the arguments are serialized, loaded into the editor, saved, and parsed
			// again. Only the date part is compared.
			editeur.LoadFromString(args.ToXml());
			CronArgsGrandTotalPeriode relu = SerializableXml<CronArgsGrandTotalPeriode>.LoadFromXML(editeur.SaveToString());
			Assert.Equal(new DateTime(2026, 3, 1), relu.DateRef.Date);
		}

		[Fact]
		public void L_editeur_du_grand_total_periode_part_d_aujourd_hui_sur_des_arguments_illisibles()
		{
			ICronConfControl editeur = Editeur(typeof(TacheCronArgsGrandTotalPeriode));
			// Text that is not XML must not throw; the editor starts from today instead.
			editeur.LoadFromString("pas du xml");
			CronArgsGrandTotalPeriode relu = SerializableXml<CronArgsGrandTotalPeriode>.LoadFromXML(editeur.SaveToString());
			Assert.Equal(DateTime.Today, relu.DateRef.Date);
		}
	}
}
