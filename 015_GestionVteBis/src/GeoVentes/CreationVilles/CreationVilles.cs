/*
 * Geocodes Belgian postal codes 9000 to 9999 one at a time through the maps service address set in
 * the user parameters, and sends each locality found, with its coordinates, to the replicator as
 * an insert into code_postal. The constructor builds the form and hands latlngVilles to a
 * Traitment as its processing procedure. For each code the method sends a GET request, reads the
 * XML answer and checks its status. It walks every result for a locality name and a location, then
 * pauses before the next code. OVER_QUERY_LIMIT ends the whole run.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using System.Net;
using System.Net.Cache;
using System.Drawing;
using System.ComponentModel;
using System.Threading;
using ObnoTor;
using DesignProgress;
using VegaControl;

using TemplateObjet;
using LoadResources;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using RepGestionSQL.Field_Types;
using LienSGBDM;
using logger;


namespace GestionVteBis.GeoVentes.CreationVilles
{
	/// <summary>
	/// Description résumée de CreationVilles.
	/// </summary>
    public class CreationVilles : VForm
    {
        private VLabel vLabel1;

        /// <summary>
        /// Constructeur
        /// </summary>
        public CreationVilles()
        {
            InitializeComponent();
            Traitment t = new Traitment(LoadPack.Translate("Calcul en cours"));
            // The delegate ignores Source and Stats, so the loop reports no progress figures and
            // the form only shows its fixed label.
            t.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                latlngVilles();



            };


            t.BeginExecute(this);
        }



        /// <summary>
        /// Runs one request per postal code. The last status element decides the outcome: OK
        /// inserts results, OVER_QUERY_LIMIT stops the run, and any other value skips the code
        /// silently.
        /// </summary>
        private void latlngVilles()
        {
            string bewest = "be";
            string belgium = "belgium";
            string no_pays = "327680";

            // The bounds are inclusive, so the loop makes 1000 iterations, for codes "9000" to
            // "9999".
            for (long i = 9000; i <= 9999; i++)
            {
                string cp = "";
                if (i.ToString().Length < 4)
                {
                    cp = i.ToString().PadLeft(4, '0');

                }
                else
                {
                    cp = i.ToString();

                }

                ULog.AppLog.Debug("Code postal à venir : {0}", cp);


                // For cp "9000" this yields
                // "<base>/maps/api/geocode/xml?address=postal_code:9000;country:belgium&region=be&sensor=false&language=fr",
                // so locality names come back in French where the service has them.
                string url = Parametre.CurrentUser.Params.GetString("ParamsAdresseServiceCartes") + "/maps/api/geocode/xml?address=postal_code:" + cp + ";country:" + belgium + "&region=" + bewest + "&sensor=false&language=fr";
                // NoCacheNoStore makes every request reach the server, and nothing is kept in the
                // local cache.
                HttpRequestCachePolicy noCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                HttpWebRequest req;
                HttpWebResponse resp;
                req = (HttpWebRequest)WebRequest.Create(url);
                req.Method = "GET";
                req.CachePolicy = noCachePolicy;
                // HttpWebRequest.GetResponse throws a WebException on an HTTP error status or a
                // network failure. Nothing here catches it, so it ends the whole loop.
                resp = (HttpWebResponse)req.GetResponse();
                Stream stream = Stream.Null;
                StreamReader sr = StreamReader.Null;
                sr = new StreamReader(resp.GetResponseStream(), System.Text.Encoding.UTF8);
                String response = sr.ReadToEnd();
                sr.Close();
                resp.Close();
                XmlDocument vDoc = new XmlDocument();
                // With no resolver, LoadXml does not fetch external DTDs or entities named in the
                // response.
                vDoc.XmlResolver = null;
                vDoc.LoadXml(response);

                RepGestionBase.Replication.Instructions vreponses = new RepGestionBase.Replication.Instructions();
                // If several status elements exist, the last one wins. If there is none, statusOk
                // stays empty and the code is skipped without a message.
                XmlNodeList vStatusNodes = vDoc.GetElementsByTagName("status");
                string statusOk = "";
                foreach (object vXmlNode in vStatusNodes)
                {
                    statusOk = ((XmlNode)vXmlNode).InnerText;
                }

                if (statusOk == "OK")
                {
                    XmlNodeList vXmlList = vDoc.GetElementsByTagName("result");
                    // Each result is handled on its own, so one postal code can produce several
                    // inserts, one per result.
                    foreach (XmlNode vNode in vXmlList)
                    {
                        bool PartialMatch = false;
                        // Zero coordinates mean "not read yet", which is why the geometry branch
                        // checks both for zero.
                        double Lat = 0;
                        double Lng = 0;
                        string ville = "";


                        foreach (XmlNode vNoeud in vNode.ChildNodes)
                        {
                            // Once ville is set, later address components are ignored, so the
                            // first locality component in the result gives the city name.
                            if (vNoeud.Name == "address_component" && ville == "")
                            {

                                string CodePostal = "";


                                foreach (XmlNode vChild in vNoeud.ChildNodes)
                                {

                                    // long_name is remembered first. A later child whose text is
                                    // "locality" marks the component as the locality, so it only
                                    // counts when it comes after long_name.
                                    if (vChild.Name == "long_name")
                                    {
                                         CodePostal = vChild.InnerText;
                                    }
                                    else if (vChild.InnerText == "locality" && CodePostal != "")
                                    {
                                        CodePostal = CodePostal.ToLower();
                                        CodePostal = CodePostal.Replace('-', ' ');
                                        // Names over 26 characters are first shortened by
                                        // abbreviating "saint", then cut. A 30-character name with
                                        // no "saint" keeps only its first 26 characters.
                                        if (CodePostal.Length > 26)
                                        {
                                            CodePostal = CodePostal.Replace("saint", "st");
                                            CodePostal = CodePostal.Replace("sainte", "ste");
                                            if (CodePostal.Length > 26)
                                            {
                                                CodePostal = CodePostal.Substring(0, 26);
                                            }
                                        }

                                        ville = CodePostal;



                                    }

                                }




                            }
                            else if (vNoeud.Name == "partial_match")
                            {
                                // The flag is compared after trimming and lowercasing, so "True"
                                // and " true " both count as a partial match.
                                PartialMatch = vNoeud.InnerText.Trim().ToLower() == "true";
                            }
                            else if (vNoeud.Name == "geometry" && Lat == 0 && Lng == 0)
                            {
                                // Dans l'index [0] et [1]
                                foreach (XmlNode vChild in vNoeud.ChildNodes)
                                {

                                    if (vChild.Name == "location")
                                    {

                                        try
                                        {
                                            // The first child of location is read as the latitude
                                            // and the second as the longitude. The invariant
                                            // culture makes "51.05" parse the same under a French
                                            // UI culture.
                                            Lat = double.Parse(vChild.ChildNodes[0].InnerText, CultureInfo.InvariantCulture);
                                            Lng = double.Parse(vChild.ChildNodes[1].InnerText, CultureInfo.InvariantCulture);
                                        }
                                        catch (Exception e)
                                        {
                                            // After a parse error the result is still inserted,
                                            // with any coordinate not parsed left at 0.
                                            MessageBox.Show(e.Message);
                                        }


                                    }

                                }
                            }



                        }

                        // Only full matches are sent; partial ones are skipped.
                        if (!PartialMatch)
                        {
                            // ville can still be empty here if no locality component was found.
                            // bureau is always false and no_pays is the same constant for every
                            // row.
                            Fields vF = new Fields();
                            vF.Add(new Field("code_poste", cp));
                            vF.Add(new Field("ville", ville));
                            vF.Add(new Field("lat", Lat));
                            vF.Add(new Field("lng", Lng));
                            vF.Add(new Field("bureau",false));
                            vF.Add(new Field("no_pays", no_pays));


                            RepGestionBase.Replication.InstructionInsert vInstruction = new RepGestionBase.Replication.InstructionInsert("code_postal", vF);
                        // Each kept result is a separate insert into code_postal sent to the
                        // replicator, with no check for an existing row.
                        SGBDM.SendToReplicateur(new ProgressTraitment(), vInstruction);

                        }

                    }

                }
                else if (statusOk == "OVER_QUERY_LIMIT")
                {
                    // No further postal codes are requested once the service reports its quota
                    // exceeded.
                    MessageBox.Show("Limite dépassée ! STOP");
                    break;
                }

                // The 150 ms pause follows every code except the quota stop, so the 1000 requests
                // take at least 150 seconds in total.
                Thread.Sleep(150);




            }

        }



        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            vLabel1 = new VLabel();
            SuspendLayout();
            // 
            // vLabel1
            // 
            vLabel1.AutoSize = true;
            vLabel1.BackColor = SystemColors.Control;
            vLabel1.Location = new Point(13, 13);
            vLabel1.Name = "vLabel1";
            vLabel1.Size = new Size(58, 13);
            vLabel1.TabIndex = 0;
            vLabel1.Text = "En cours...";
            vToolTip.SetToolTip(vLabel1, "");
            // 
            // CreationVilles
            // 
            ClientSize = new Size(242, 95);
            Controls.Add(vLabel1);
            Name = "CreationVilles";
            Text = "Création des villes";
            vToolTip.SetToolTip(this, "");
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion


    }


}
