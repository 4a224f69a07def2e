/*
 * Tracks a task split into ordered steps and turns its progress into one overall percentage.
 * ProgressStep holds a step's title, description and flags and can be edited in a designer;
 * ProgressStats keeps the list of steps, the current step index and a done/to-do count for that
 * step. Changes to these counts go through RecomputePercentage, which stores the result in
 * hundredths of a percent and raises ChangeGeneralProgression only when the whole percent changes.
 * Many members lock on the instance, and the event handler runs while that lock is held.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace TemplateObjet
{
    /// <summary>
    /// Represente un composant de type progression
    /// </summary>
    public class ProgressStep : System.ComponentModel.Component
    {
        internal string _t = "";
        internal string _d = "";
        internal bool _q = true;

        #region proprietes

        /// <summary>
        /// Titre de l'étape de progression
        /// </summary>
        [Description("Titre de l'étape de progression")]
        [Category("Progression")]
        [Browsable(true)]
        public string Title
        {
            get
            {
                return _t;
            }
            set
            {
                _t = value;
            }
        }
        /// <summary>
        /// Description de l'étape de progression
        /// </summary>
        [Description("Description de l'étape de progression")]
        [Category("Progression")]
        [Browsable(true)]
        public string Description
        {
            get
            {
                return _d;
            }
            set
            {
                _d = value;
            }
        }
        /// <summary>
        /// Etape quantifiable
        /// </summary>
        [Description("Etape quantifiable")]
        [Category("Progression")]
        [Browsable(true)]
        public bool Quantifiable
        {
            get
            {
                return _q;
            }
            set
            {
                _q = value;
            }
        }
        #endregion


        /// <summary>
        /// Overload resolution picks this constructor for calls with three or fewer arguments, so
        /// new ProgressStep("a", "b", true) sets Quantifiable, not SupportRetry, and SupportRetry
        /// stays false.
        /// </summary>
        public ProgressStep(string Titre = "Traitement", string Description = "", bool Quantifiable = true)
        {
            _t = Titre;
            _d = Description;
            _q = Quantifiable;
        }

        /// <summary>
        /// Étape qu'un échec permet de recommencer (SupportRetry).
        /// </summary>
        public ProgressStep(string Titre, string Description, bool SupportRetry, bool Quantifiable = true)
            : this(Titre, Description, Quantifiable)
        {
            this.SupportRetry = SupportRetry;
        }

        /// <summary>
        /// Only the four-argument constructor can set this.
        /// </summary>
        public bool SupportRetry { get; private set; }
    }

    /// <summary>
    /// Classe de suivi de progression d'une tâche multi-étapes
    /// </summary>
    public class ProgressStats : IEnumerable
    {
        #region interfaces
        /// <summary>
        /// Percent is the whole overall percentage, clamped to 0..100.
        /// </summary>
        public delegate void ChangeGeneralProgressionEventHandler(ProgressStats Stats, int Percent);
        public event ChangeGeneralProgressionEventHandler ChangeGeneralProgression;
        #endregion



        #region membres
        private List<ProgressStep> _Steps = new List<ProgressStep>();
        private int _CurrentStepIndex = 0;
        /// <summary>
        /// Both counts belong to the current step only; the setters keep to-do at least 1 and done
        /// no greater than to-do.
        /// </summary>
        private long _CurrentNbMade = 0;
        private long _CurrentNbToDo = 0;
        /// <summary>
        /// Overall progress in hundredths of a percent, 0 to 10000; PercentMade divides it back to
        /// whole percent.
        /// </summary>
        int _Percent = 0;
        //Signale si le progress stats à changé
        public bool NeedInvalidate = false;
        #endregion
        #region proprietes

        /// <summary>
        /// Etapes
        /// </summary>
        public ProgressStep this[int index]
        {
            get
            {
                lock (this)
                {
                    return _Steps[index];
                }
            }
            set
            {
                lock (this)
                {
                    _Steps[index] = value;
                }

            }
        }


        /// <summary>
        /// Nombres d'étapes
        /// </summary>
        public int NbSteps
        {
            get
            {
                return _Steps.Count;
            }
        }

        public int PercentMade
        {
            // Integer division drops the fraction: 3125 gives 31.
            get { return _Percent/100; }
        }
        public int PrecisePercentMade
        {
            get { return _Percent; }
        }

        /// <summary>
        /// Nombre de tâches à effectuer pour l'étape courante
        /// </summary>
        public long CurrentNbToDo
        {
            get
            {
                return _CurrentNbToDo;
            }
            // Clamped to at least 1 so the division in RecomputePercentage never has a zero
            // divisor, and the done count is pulled down to stay within the new total.
            set
            {
                _CurrentNbToDo = value;
                if (_CurrentNbToDo < 1)
                    _CurrentNbToDo = 1;
                if (_CurrentNbToDo < _CurrentNbMade)
                {
                    _CurrentNbMade = _CurrentNbToDo;
                }
                RecomputePercentage();
            }
        }
        /// <summary>
        /// Nombre de tâches effectuées pour l'étape courante
        /// </summary>
        public long CurrentNbMade
        {
            get
            {
                return _CurrentNbMade;
            }
            // Values above the to-do count are capped at it, so an overshooting caller still shows
            // the step as 100% done.
            set
            {
                lock (this)
                {
                    _CurrentNbMade = value;
                    if (_CurrentNbMade > _CurrentNbToDo)
                        _CurrentNbMade = _CurrentNbToDo;
                    RecomputePercentage();
                }
            }
        }

        /// <summary>
        /// Index de l'étape courante
        /// </summary>
        public int CurrentStepIndex
        {
            get
            {
                return _CurrentStepIndex;
            }
            // Clamped into 0 .. NbSteps - 1, which is -1 when there are no steps; unlike the count
            // setters it does not recompute the percentage.
            set
            {
                _CurrentStepIndex = value;
                if (_CurrentStepIndex < 0)
                    _CurrentStepIndex = 0;
                if (_CurrentStepIndex >= _Steps.Count)
                    _CurrentStepIndex = _Steps.Count - 1;
            }
        }

        /// <summary>
        /// Infos de l'étape courante
        /// </summary>
        public ProgressStep CurrentStep
        {
            get
            {
                return _Steps[CurrentStepIndex];
            }
        }
        #endregion

        /// <summary>
        /// Vide les étapes
        /// </summary>
        public void ClearSteps()
        {
            lock (this)
            {
                _Steps.Clear();
                // The counters are reset too, since an index or counts that belonged to the old
                // steps would be meaningless.
                Reset();
            }
        }
        /// <summary>
        /// Ajoute une étape
        /// </summary>
        public int AddStep(ProgressStep StepToAdd)
        {
            lock (this)
            {
                _Steps.Add(StepToAdd);
                int indice = _Steps.Count - 1;
                // Adding a step changes the divisor of the overall percentage, so it is recomputed
                // at once; the returned index is the new step's position for ChangeToStep.
                RecomputePercentage();
                return indice;
            }
        }

        /// <summary>
        /// Signale que l'on doit faire une mise à jour UI
        /// </summary>
        public void Invalidate()
        {
            // Only sets the flag; it stays set until some caller assigns false to the public
            // field.
            NeedInvalidate = true;
        }

        public IEnumerator GetEnumerator()
        {
            return _Steps.GetEnumerator();
        }

        /// <summary>
        /// Réinitialise le compteur général
        /// </summary>
        public void Reset()
        {
            // Step 0 with 1 item to do and 0 done, which is 0% overall.
            ChangeToStep(0, 1);
        }
        /// <summary>
        /// Lance un étape du suiveur
        /// </summary>
        /// <param name="noStep">Index de l'étape à lancer</param>
        /// <param name="NewToDo">Nombre de tâches à effectuer</param>
        public void ChangeToStep(int noStep, int NewToDo)
        {
            ChangeToStep(noStep, NewToDo, 0);
        }
        public void ChangeToStep(int noStep, long NewToDo)
        {
            ChangeToStep(noStep, NewToDo, 0);
        }

        /// <summary>
        /// A step number at or past the end puts the index at NbSteps, which makes the overall
        /// value at least 100 and so clamps to 100: with 4 steps, (4 * 100 + 0) / 4 = 100.
        /// </summary>
        public void ChangeToStep(int noStep, long NewToDo, long NbMade)
        {
            lock (this)
            {
                _CurrentNbToDo = NewToDo;
                if (_CurrentNbToDo < 1)
                    _CurrentNbToDo = 1;
                if (noStep < _Steps.Count)
                {
                    _CurrentStepIndex = noStep;
                }
                else
                {
                    _CurrentStepIndex = _Steps.Count;
                }

                _CurrentNbMade = NbMade;
                RecomputePercentage();
            }
        }

        private void RecomputePercentage()
        {
            lock (this)
            {
                // Percentage of the current step: 50 done of 200 gives 25.
                double Value = (double)(((double)_CurrentNbMade * 100) / (double)_CurrentNbToDo);
                if (_Steps.Count > 0)
                {
                    // Each finished step counts 100, then the sum is spread over all steps: at
                    // index 1 of 4 with 25% of the step done, (100 + 25) / 4 = 31.25. With no
                    // steps the step percentage is used alone.
                    Value = (double)((_CurrentStepIndex * 100) + Value) / _Steps.Count;
                }
                if (Value < 0) Value = 0;
                if (Value > 100) Value = 100;
                // Whole percent before this change, compared with the new whole percent below.
                int OldPercent = _Percent / 100;

                // Stored in hundredths: 31.25 becomes 3125.
                _Percent = (int)(Value * 100);

                // Fires only when the whole percent changes, so going from 31.25 to 31.9 raises
                // nothing; handlers run inside the lock.
                if (ChangeGeneralProgression != null && OldPercent != (int)Value)
                {
                    ChangeGeneralProgression(this, (int)Value);
                }
            }
        }
    }
}
