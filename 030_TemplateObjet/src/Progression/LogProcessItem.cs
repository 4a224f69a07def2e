/*
 * One interface covers traitements that a user or the system can cancel. One class records a step:
 * its untranslated label with arguments, the current progress label with its arguments, and its
 * start time.
 */
using System;
using LoadResources;

namespace TemplateObjet.Progression
{
    public interface ICancelable : NetworkLayer.Interfaces.ICancelableTraitment
    {
        void UserCancel();
        void SystemCancel();
    }

    /// <summary>
    /// Une étape d'un traitement : son libellé (non traduit) avec ses arguments, et l'avancement
    /// en cours.
    /// </summary>
    public class LogProcessItem
    {
        public string Name { get; private set; }
        public object[] Args { get; private set; }
        public string Progress { get; private set; } = "";
        public object[] ProgressArgs { get; private set; } = new object[0];
        /// <summary>
        /// Set in UTC when the item is created.
        /// </summary>
        public DateTime StartedDate { get; private set; } = DateTime.UtcNow;
        public DateTime RejoinDate { get; set; }

        public LogProcessItem(string name, params object[] args)
        {
            Name = name;
            // Null arguments become an empty array, so callers can format without checking.
            Args = args ?? new object[0];
        }

        /// <summary>
        /// A null LString gives an empty name.
        /// </summary>
        public LogProcessItem(LString name) : this(name == null ? "" : name.Text)
        {
        }

        public void ChangeProgress(string stepName, params object[] stepArgs)
        {
            // The progress label and its arguments are replaced together.
            Progress = stepName;
            ProgressArgs = stepArgs ?? new object[0];
        }
    }
}
