using DesignProgress;
using LoadResources;
using Parametre;
using Port;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;

namespace ImpressionDirect.Afficheur
{
    public class DonneeVente
    {
        public int Qte;
        public decimal Prix;
        public decimal PrixTotal;
        public decimal RestTotal;
        public bool Total;
        public string Text = "";
        public string Symbole = "€";
    }

    public class GestionAfficheur
    {
        #region Var Pub
        public static GestionAfficheur AfficheurEnCours = new GestionAfficheur();

        readonly Traitment _TAfficheur = new Traitment("Gestionnaire d'afficheur");

        public Queue<DonneeVente> QueueVente = new Queue<DonneeVente>();
        public bool ModeVente;
        #endregion

        #region Var priv
        private DalvaFen.Constantes.Afficheur.Commandes _CommandeInterne;
        #endregion

        public static readonly object Monitor = new object();
        /// <summary>
        /// Gestion des communications avec l'afficheur
        /// </summary>
        public GestionAfficheur()
        {
            _TAfficheur.TraitmentProc += new Traitment.TraitmentEventHandler(_TAfficheur_TraitmentProc);
            this._TAfficheur.QuietTime = -1;
        }
        /// <summary>
        /// Gestion du traitement
        /// </summary>
        /// <param name="Source">Traitement lance</param>
        /// <param name="Stats">Resultat du traitement</param>
        private void _TAfficheur_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            using (Source.Doing("Gestion de l'afficheur"))
            {
                bool _ModeVenteOld = false;
                bool _ModeVente = false;

                // Numéro de la commande courante
                int _NoCmd = 0;

                // Compteur du temps d'affichage
                int _TempsAffichage = 0;

                // *************************************************************
                // Gestion des lignes d'affichages
                // *************************************************************
                AfficheurUneLigne LigneUne = new AfficheurUneLigne();
                AfficheurUneLigne LigneDeux = new AfficheurUneLigne();
                AfficheurScroll AfficheurScroll = new AfficheurScroll();

                // Commande courante
                DalvaFen.Constantes.Afficheur.CommandeAffichage _Cmd = null;


                AfficheurEpson _Afficheur = null;

                if (LienSGBDM.SGBDM.Replicateur.CurrentUser == null)
                { return; }

                try
                {
                    while (true)
                    {
                        Source.CancelCheck();
                        Thread.Sleep(AfficheurUneLigne.Delay);
                        Source.CancelCheck();
                        _ModeVente = this.ModeVente;

                        if (_Afficheur == null)
                        {
                            try
                            {
                                IPort Port = ParamIDirect.OptionIDirect.PortAfficheur.CreatePort();
                                if (Port != null)
                                {
                                    _Afficheur = new AfficheurEpson(Port);
                                    if (_Afficheur.IsPort())
                                    {
                                        _Afficheur.Open();
                                        _InitAfficheur(_Afficheur);
                                    }
                                }
                                else
                                {
                                    Thread.Sleep(1000);
                                    return;
                                }
                            }
                            catch
                            {
#if DEBUG
                                throw;
#endif
                            }
                        }

                        if (this._CommandeInterne != ParamIDirect.OptionIDirect.Commandes && this._CommandeInterne != ParamIDirect.OptionIDirect.MessageFin || _ModeVenteOld != _ModeVente)
                        {
                            if (_ModeVenteOld != _ModeVente && _ModeVenteOld != false)
                            {
                                this._CommandeInterne = ParamIDirect.OptionIDirect.MessageFin;
                            }
                            else
                            {
                                this._CommandeInterne = ParamIDirect.OptionIDirect.Commandes;
                            }
                            if (_Afficheur != null)
                            {
                                _InitAfficheur(_Afficheur);
                                _NoCmd = 0;
                                LigneUne.ReInit();
                                LigneDeux.ReInit();
                                _Cmd = null;
                                _TempsAffichage = 0;
                                AfficheurScroll.ReInit();
                            }
                        }

                        if (!_ModeVente)
                        {
                            if (this._CommandeInterne != null && this._CommandeInterne.CommandeAffichages.Count > 0)
                            {
                                if (_Afficheur != null)
                                {
                                    if (_Cmd == null)
                                    {
                                        _Cmd = this._CommandeInterne.CommandeAffichages[_NoCmd];

                                        if (_Cmd.TypeGestionLigne == DalvaFen.Constantes.Afficheur.TypeGestionLigne.UneAUne)
                                        {
                                            string[] Lignes = _Cmd.Text.Split(new string[] { "\n" }, StringSplitOptions.None);
                                            LigneUne.Init(_Cmd.TypeAffichage1, Lignes[0], _Cmd.Defilement1, _Cmd.Clignotement1, _Cmd.CliOff1, _Cmd.CliOn1);
                                            string Ligne2 = "";
                                            if (Lignes.Length > 1)
                                            {
                                                Ligne2 = Lignes[1];
                                            }
                                            LigneDeux.Init(_Cmd.TypeAffichage2, Ligne2, _Cmd.Defilement2, _Cmd.Clignotement2, _Cmd.CliOff2, _Cmd.CliOn2);
                                        }
                                        else
                                        {
                                            AfficheurScroll.Init(_Cmd.Text.Split(new string[] { "\n" }, StringSplitOptions.None), _Cmd.DefilementGestion, _Cmd.TypeGestionLigne);
                                        }
                                    }
                                    if (_Cmd.TypeGestionLigne == DalvaFen.Constantes.Afficheur.TypeGestionLigne.UneAUne)
                                    {
                                        LigneUne.Run1(_Afficheur);
                                        LigneDeux.Run2(_Afficheur);
                                    }
                                    else
                                    {
                                        AfficheurScroll.Run(_Afficheur);
                                    }
                                    if (_Cmd.Temps)
                                    {
                                        _TempsAffichage -= AfficheurUneLigne.Delay;
                                        if (_TempsAffichage - AfficheurUneLigne.Delay < -_Cmd.Delay)
                                        {
                                            _Cmd = null;
                                            _NoCmd++;
                                            _TempsAffichage = 0;

                                            if (_NoCmd >= this._CommandeInterne.CommandeAffichages.Count)
                                            {
                                                this._CommandeInterne = null;
                                            }
                                        }
                                    }
                                }
                            }


                        }
                        else
                        {
                            // mode vente
                            if (this.QueueVente.Count > 0)
                            {
                                DonneeVente Donnee = QueueVente.Dequeue();
                                if (_Afficheur != null)
                                {
                                    NumberFormatInfo Ni = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                                    Ni.CurrencySymbol = Donnee.Symbole.Trim();
                                    Ni.CurrencyGroupSeparator = "";
                                    Ni.CurrencyDecimalDigits = CurrentUser.Params.LocalComportement.TailleDecimal;

                                    if (Donnee.Total)
                                    {
                                        string qte = string.Format(Ni, "{0:c}", Donnee.PrixTotal);
                                        string reste = string.Format(Ni, "{0:c}", Donnee.RestTotal);

                                        string ligne1 = FormatString.PadRight(LoadPack.Translate("Total : "), AfficheurEpson.TailleX - qte.Length).Substring(0, AfficheurEpson.TailleX - qte.Length) + qte;
                                        string ligne2 = FormatString.PadRight(LoadPack.Translate("Reste du : "), AfficheurEpson.TailleX - reste.Length).Substring(0, AfficheurEpson.TailleX - reste.Length) + reste;

                                        _Afficheur.TextLigne1(ligne1);
                                        _Afficheur.TextLigne2(ligne2);
                                        Thread.Sleep(1000);
                                    }
                                    else
                                    {
                                        _Afficheur.TextLigne1(FormatString.PadRight(Donnee.Text, AfficheurEpson.TailleX).Substring(0, AfficheurEpson.TailleX));
                                        _Afficheur.TextLigne2(FormatString.PadLeft(string.Format(Ni, "{1}x{0:n} = {2:c}", Donnee.Prix, Donnee.Qte, Donnee.PrixTotal), AfficheurEpson.TailleX).Substring(0, AfficheurEpson.TailleX));
                                        Thread.Sleep(1000 * 3);
                                    }
                                }
                            }
                        }

                        _ModeVenteOld = _ModeVente;
                    }
                }
                finally
                {
                    if (_Afficheur != null)
                    {
                        if (_Afficheur.IsOpen())
                        {
                            _InitAfficheur(_Afficheur);
                            _Afficheur.Close();
                        }
                    }
                }
            }
        }

        public void BeginExecute(Form Form)
        {
            this._TAfficheur.BeginExecute(Form);
        }

        public void SystemCancel()
        {
            this._TAfficheur.SystemCancel();
        }

        public void EndExecute()
        {
            this._TAfficheur.EndExecute();
        }

        private void _InitAfficheur(AfficheurEpson Afficheur)
        {
            lock (Monitor)
            {
                try
                {
                    Afficheur.SurAfficheur();
                    Afficheur.InitAfficheur();
                }
                finally
                {
                    Afficheur.RetourImprimante();
                }
            }
        }
    }
}
