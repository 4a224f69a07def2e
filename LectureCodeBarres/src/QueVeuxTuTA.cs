using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using piu_GestionStock;
using PlugIns;
using PlugIns.Addons.PluginComportement;

namespace LectureCodeBarres
{
	/// <summary>
	/// QueVeuxTu lancé en tâche de fond depuis un contrôle. Quand la base ne connaît pas le code, les
	/// plugins de lecture de code (PluginLectureCode) le reçoivent ; un plugin qui répond « Attendre »
	/// rappelle lui-même TraitmentCompleteEventHandler. La tâche rend ce QueVeuxTuTA dans ContextReturnData.
	/// </summary>
	public class QueVeuxTuTA : QueVeuxTu
	{
		public Control _Control { get; private set; }
		public Form Form { get; private set; }
		public Traitment.TraitmentCompleteEventHandler TraitmentCompleteEventHandler { get; private set; }

		public void Rechercher(Control Control, Traitment.TraitmentCompleteEventHandler Complete, string Saisie)
		{
			_Control = Control;
			Form = Control?.FindForm() ?? Control as Form;
			TraitmentCompleteEventHandler = Complete;
			Traitment traitment = new Traitment();
			traitment.ContextReturnData = this;
			traitment.TraitmentProc += (Source, Stats) => Rechercher(Source, SGBDM.ListeConnexions, Saisie);
			traitment.TraitmentComplete += Termine;
			traitment.BeginExecute(Control);
		}

		void Termine(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error == null && Informations.Count == 0 && LancerPlugins() == PluginLectureCode.Attendre)
				return;
			TraitmentCompleteEventHandler?.Invoke(Source, Error, ref ExceptionHandled);
		}

		/// <summary>
		/// Passe la recherche aux plugins de lecture de code ; « Attendre » dès que l'un d'eux répondra plus tard.
		/// </summary>
		public string LancerPlugins()
		{
			foreach (PluginEntry entry in PluginManager.DefaultManager.GetAllEntries())
			{
				if (!(entry is PluginLectureCode))
					continue;
				PluginComportementEnvironment environment = new PluginComportementEnvironment();
				environment.Context = new object[] { this };
				entry.reLaunch(environment);
				if (environment.NoReturns == PluginLectureCode.Attendre)
					return PluginLectureCode.Attendre;
			}
			return "";
		}
	}
}
