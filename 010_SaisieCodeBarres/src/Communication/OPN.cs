/*
 * Imports barcodes from a serial-attached scanner into the replicated database. ImportFromOPN2001
 * loads the scanner library by reflection and walks the COM ports until one reports stored data.
 * It tallies the scanned codes and checks the device serial against the current licence, falling
 * back to _CheckDevice on the licence server. It then sends a header insert, detail inserts in
 * batches and a header update through ctx.SendToReplicateur. Each port session is opened with Init
 * and closed with Restore in a finally block, device memory is cleared only after the sends, and
 * _ChangeDevice asks the licence server to swap one registered serial for another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using logger;
using LoadResources;
using RepGestionBase;
using DalvaFen;
using RepGestionBase.Replication;
using System.Web.Script.Serialization;
using NetworkLayer.Utilitaires;
using System.Web;

namespace SaisieCodeBarres.Communication
{
    /// <summary>
    /// Class utilisé pour dialoguer avec le manifest dll dans Opticon 
    /// </summary>
    class OPN
    {
        /// <summary>
        /// Returns false when the library type is missing or an unexpected error escapes, true once
        /// a port's data has been imported, and a string array of proposed devices when the licence
        /// server answers with one. Licence refusals and count mismatches are thrown as
        /// FENBEZO_Exception. When No_Entete is given, details are attached to that existing header
        /// instead of a new one. MagsIfTransfert must be set for Transfert: Item1 goes to
        /// no_magasinlien and Item2 to no_magasin.
        /// </summary>
        public static object ImportFromOPN2001(LienSGBDM.ContexteFrontEnd ctx, ListeSaisie.ListeSaisieType? Type, out string SerialNumber, Tuple<string,string> MagsIfTransfert = null,long? No_Entete = null)
        {
            // SerialNumber is an out parameter, so it is assigned before any path can return,
            // including the early return when the type is missing.
            SerialNumber = "";
            try
            {
                Assembly asOpti = null;
                // A 4-byte pointer means a 32-bit process, which loads the first assembly; a
                // 64-bit process loads the other one.
                if (IntPtr.Size == 4)
                    asOpti = Assembly.LoadFrom("Opticon.csp2.net.dll");
                else
                    asOpti = Assembly.LoadFrom("Opticon.csp2Ex.net.dll");
                Type MyDoll = asOpti.GetType("Opticon.csp2", false, true);
                // The type lookup is case-insensitive and does not throw; a missing type ends the
                // import with false.
                if (MyDoll == null) return false;


                #region Import de barcodes 

                // Each method is resolved once by name and exact parameter list, and every call
                // below is a static invocation with a null target.
                MethodInfo miInit = MyDoll.GetMethod("Init", BindingFlags.Static | BindingFlags.Public);
                MethodInfo miRestore = MyDoll.GetMethod("Restore", BindingFlags.Static | BindingFlags.Public, null, new Type[0], null);
                MethodInfo miRead = MyDoll.GetMethod("ReadData", BindingFlags.Static | BindingFlags.Public, null, new Type[0], null);
                Type tType = MyDoll.GetNestedType("BarCodeDataPacket");
                // GetPacket fills a struct passed by reference, so it is matched with the by-ref
                // form of the nested packet type followed by the int index.
                MethodInfo miGetPacket = MyDoll.GetMethod("GetPacket", BindingFlags.Static | BindingFlags.Public, null, new Type[] { tType.MakeByRefType(), typeof(int) }, null);
                MethodInfo miClearData = MyDoll.GetMethod("ClearData", BindingFlags.Static | BindingFlags.Public, null, new Type[0], null);
                MethodInfo miInterrogate = MyDoll.GetMethod("Interrogate", BindingFlags.Static | BindingFlags.Public, null, new Type[0], null);
                MethodInfo miDataAvailable = MyDoll.GetMethod("DataAvailable", BindingFlags.Static | BindingFlags.Public, null, new Type[0], null);
                // GetDeviceId writes the serial into a by-ref string argument.
                MethodInfo miGetDeviceId = MyDoll.GetMethod("GetDeviceId", BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(string).MakeByRefType() }, null);

                // Set once any port has delivered barcode data; it is the final return value when
                // no port completes an import.
                bool bHasPortCOMTested = false;
                // The serial stays "0" until a device id is read.
                SerialNumber = "0";
                foreach (string sSport in System.IO.Ports.SerialPort.GetPortNames())
                {
                    // Port names without COM are skipped.
                    if (sSport.IndexOf("COM") >= 0)
                    {
                        // Keyed by barcode text, with how many times each was scanned on this
                        // port; scans A, B, A give A→2 and B→1.
                        Dictionary<string,int> dValues = new Dictionary<string,int> ();
                        // "COM3" becomes 3. A name that does not parse throws outside the per-port
                        // try, so it reaches the outer catch, is logged, and the whole import
                        // returns false.
                        Int32 iPort = Int32.Parse(sSport.Replace("COM", "").Trim());

                        try
                        {
                            Int32 iRetour = -1;
                            //On l'ouvre en écriture et lecture (quand on ouvre en lecture écriture, il efface le buffer donc dépendance avec clear data)
                            try
                            {
                                //CSP_open
                                iRetour = (Int32)miInit.Invoke(null, new object[] { iPort });
                            }
                            catch
                            {
                                // A failed Init moves to the next port, but the finally below
                                // still calls Restore for this port.
                                continue;
                            }
                            // A negative return code from the library means failure, and the port
                            // is skipped.
                            if (iRetour < 0) continue;

                            //Si on a des données en attente
                            Int32 iRetourAvailable = (Int32)miDataAvailable.Invoke(null, null);

                            // Counts the packets actually read, which is compared with iCount
                            // before the device is cleared.
                            Int32 iNb = 0;
                            // A port with no pending data is left alone and the loop moves on;
                            // only a port with data leads to an import.
                            if (iRetourAvailable > 0)
                            {
                                //Used explicitly to read the barcode data from the OPN-2001 memory.
                                iRetour = (Int32)miInterrogate.Invoke(null, null);
                                if (iRetour < 0) continue;

                                // check the barcode count.
                                Int32 iCount = (Int32)miRead.Invoke(null, null);
                                String str;

                                // retrieve barcode data from the barcode packet.
                                for (Int32 i = 0; i < iCount; i++)
                                {
                                    //CSP_manageBarcode
                                    object[] retArg = new object[] { null, i };
                                    // The packet comes back in retArg[0] because Invoke copies the
                                    // by-ref argument back into the array.
                                    miGetPacket.Invoke(null, retArg);

                                    // The barcode text is read from the returned packet's
                                    // strBarData field by reflection.
                                    str = (String)tType.GetField("strBarData").GetValue(retArg[0]);
                                    iNb++;
                                    if (dValues.ContainsKey(str))
                                        dValues[str]++;
                                    else
                                        dValues.Add(str,1);
                                }
                                bHasPortCOMTested = true;

                                //Récéparation du numéro unique
                                string sIdentification = "";
                                // The by-ref string is passed through the args array and read back
                                // from args[0] after the call.
                                object[] args = new object[] { sIdentification };
                                iRetour = (int)miGetDeviceId.Invoke(null, args);
                                if (iRetour < 0) continue;
                                SerialNumber = (string)args[0];

                                // A zero serial skips this port. A serial that is not numeric
                                // makes Convert throw, and the general catch logs it before the
                                // next port is tried.
                                if (Convert.ToDecimal(SerialNumber) == 0) continue;

                                #region Verifier que l'appareil dispose d'une licence

                                bool HasSerialNumberInLicence = false;
                                IOLicence.IOLicenceList Licence;
                                // A serial listed in the licence needs no server check.
                                Licence = LienSGBDM.SGBDM.Replicateur.CurrentLicence.Lists.GetList("OPN-2001");     //Delphi: liste avec l'identifiant OPN-2001
                                if (Licence != null && Licence.Values.Contains(SerialNumber))
                                    HasSerialNumberInLicence = true;

                                // Otherwise the licence server decides. A result of 0 lets the
                                // import continue, a negative or positive code stops it with a
                                // translated error, and a string array of proposed devices is
                                // returned to the caller unchanged.
                                if (!HasSerialNumberInLicence)
                                {
                                    //Verifier si l'OPN est déjà installer
                                    object oResultCheck = OPN._CheckDevice(ctx.ProgressTraitment, "OPN-2001", SerialNumber);


                                    if(oResultCheck is int)
                                    {
                                        int iResultCheck = (int)oResultCheck;

                                        if (iResultCheck < 0) throw new FENBEZO_Exception(150995059, new object[] { LoadResources.LoadPack.Translate("Impossible d'importer des données depuis cet appareil, le serveur de licence à renvoyé une erreur !")});
                                        if(iResultCheck > 0) throw new FENBEZO_Exception(150995059, new object[] { LoadResources.LoadPack.Translate("Impossible d'importer des données depuis cet appareil, votre licence ne vous le permet pas ! Veuillez contacter votre revendeur.") });

                                    }
                                    else if(oResultCheck is string[])
                                    {
                                        string[] arProposalDevice = (string[])oResultCheck;
                                        return arProposalDevice;
                                    }
                                    


                                }
                                #endregion Verifier que l'appareil dispose d'une licence

                                // Table names and the document type code depend on Type; for
                                // example, Reception uses header entrecbar, detail reccode and
                                // type 2.
                                string sEntete = "";
                                string sDetail = "";
                                int iType = 0;

                                // The new header gets the current date, a translated label and maj
                                // set to -1; maj is reset to 0 once all detail rows have been
                                // sent.
                                Fields datasEntete = new Fields();
                                datasEntete.Add(new Field("date", DateTime.Now));
                                datasEntete.Add(new Field("libelle", LoadResources.LoadPack.Translate("Importation saisie par codes barres")));
                                datasEntete.Add(new Field("maj", -1));
                                if (Type != null)
                                    switch (Type)
                                    {
                                        case ListeSaisie.ListeSaisieType.ChangementDePrix:
                                            sEntete = "entprixbar";
                                            sDetail = "prixcode";
                                            // Price change imports stop here with an exception.
                                            throw new NotSupportedException();
                                        case ListeSaisie.ListeSaisieType.Inventaire:
                                            sEntete = "entinvbar";
                                            sDetail = "invcode";
                                            iType = 0;
                                            break;
                                        case ListeSaisie.ListeSaisieType.Reception:
                                            sEntete = "entrecbar";
                                            sDetail = "reccode";
                                            iType = 2;
                                            break;
                                        case ListeSaisie.ListeSaisieType.RetourFournisseur:
                                            sEntete = "entmvtbar";
                                            sDetail = "mvtcode";
                                            // Only supplier returns store the current token's shop
                                            // number on the header.
                                            datasEntete.Add(new Field("no_magasin", LienSGBDM.SGBDM.Replicateur.CurrentToken.NoMagasin));
                                            iType = 3;
                                            break;
                                        case ListeSaisie.ListeSaisieType.Transfert:
                                            sEntete = "enttrabar";
                                            sDetail = "tracode";
                                            iType = 1;
                                            break;
                                    }

                                Instructions lInstructions = new Instructions();

                                // A header is inserted only when no existing header number was
                                // given; otherwise the first send carries an empty instruction
                                // list.
                                if (No_Entete == null)
                                {

                                    InstructionInsert instEntete = new InstructionInsert(sEntete, datasEntete);
                                    lInstructions.Add(instEntete);
                                }

                                // Inventory imports use their own job type, and every other type
                                // uses the generic barcode import job.
                                Constantes.JobTypes jobType = Constantes.JobTypes.ImportCodeBarres;
                                if (Type == ListeSaisie.ListeSaisieType.Inventaire)
                                    jobType = Constantes.JobTypes.ImportInventaire;

                                //Envois des instructions
                                NoReturns noReturns = ctx.SendToReplicateur(lInstructions, Constantes.RepPriorities.SuperHighNoCompression, jobType, new string[] { }, false);
                                lInstructions.Clear();

                                //Récupérer le numIntern de l'entête
                                string sNumInternMvt = "";
                                // The header goes out alone first so its internal number is known
                                // before any detail row refers to it. The number is read from the
                                // replicator's reply, or taken from No_Entete as text.
                                if (No_Entete == null)
                                {
                                    sNumInternMvt = noReturns.ReturnNo_Interne(sEntete);
                                }
                                else
                                {
                                    sNumInternMvt = No_Entete.ToString();
                                }
                                //Envois des instructions
                                foreach (var item in dValues)
                                {
                                    Fields datasDetail = new Fields();
                                    // Codes are lowercased after counting, so two codes that
                                    // differ only in case become two rows with the same code.
                                    datasDetail.Add(new Field("code", item.Key.ToLower()));
                                    datasDetail.Add(new Field("qte_d", item.Value));
                                    // The link column name is built from the header table, for
                                    // example no_entrecbar for receptions.
                                    datasDetail.Add(new Field("no_" + sEntete, sNumInternMvt));

                                    if(Type == ListeSaisie.ListeSaisieType.Transfert)
                                    {
                                        datasDetail.Add(new Field("no_magasin", MagsIfTransfert.Item2));
                                        datasDetail.Add(new Field("no_magasinlien", MagsIfTransfert.Item1));
                                    }

                                    lInstructions.Add(new InstructionInsert(sDetail, datasDetail));

                                    //On envois que par 200
                                    if (lInstructions.Count >= 200)
                                    {
                                        // Details are sent in batches of 200, so 450 distinct
                                        // codes go out as 200, then 200, then the last 50 together
                                        // with the header update.
                                        ctx.SendToReplicateur(lInstructions, Constantes.RepPriorities.SuperHighNoCompression, jobType, new string[] { }, false);
                                        lInstructions.Clear();
                                    }
                                }

                                //On met à jour l'entete
                                if (sNumInternMvt != "")
                                {
                                    // The update resets maj to 0 on the same header table chosen
                                    // above, located by its internal number.
                                    InstUpdateNoInterne instUpdate = null;
                                    if (Type != null)
                                        switch (Type)
                                        {
                                            case ListeSaisie.ListeSaisieType.ChangementDePrix:
                                                {
                                                    throw new NotSupportedException();
                                                }
                                            case ListeSaisie.ListeSaisieType.Inventaire:
                                                {
                                                    instUpdate = new InstUpdateNoInterne("entinvbar", new Field[] { new Field("maj", 0) } , sNumInternMvt);
                                                }
                                                break;
                                            case ListeSaisie.ListeSaisieType.Reception:
                                                {
                                                    instUpdate = new InstUpdateNoInterne("entrecbar", new Field[] { new Field("maj", 0) }, sNumInternMvt);
                                                }
                                                break;
                                            case ListeSaisie.ListeSaisieType.RetourFournisseur:
                                                {
                                                    instUpdate = new InstUpdateNoInterne("entmvtbar", new Field[] { new Field("maj", 0) }, sNumInternMvt);
                                                }
                                                break;
                                            case ListeSaisie.ListeSaisieType.Transfert:
                                                {
                                                    instUpdate = new InstUpdateNoInterne("enttrabar", new Field[] { new Field("maj", 0) }, sNumInternMvt);
                                                }
                                                break;
                                        }
                                    lInstructions.Add(instUpdate);

                                }

                                // The remaining details and the header update go out in one final
                                // send, and nothing is sent when the list is empty.
                                if(lInstructions.Count > 0)
                                {
                                    ctx.SendToReplicateur(lInstructions, Constantes.RepPriorities.SuperHighNoCompression, jobType, new string[] { }, false);
                                    lInstructions.Clear();
                                }


                                //Envoyer le type de document pour pouvoir le faire ouvrir
                                ctx.ProgressTraitment.ContextReturnData = new object[] { iType, sNumInternMvt };


                                //double check
                                if (iCount == iNb)
                                {
                                    //CSP_clearData
                                    miClearData.Invoke(null, null);
                                }
                                else
                                    throw new FENBEZO_Exception(150995059, new object[] { LoadResources.LoadPack.StringFormat("Le nombre de codes barres lus n'est pas correct {0} pour {1}", iNb, iCount) });

                                // Before this point ContextReturnData receives the type code (0
                                // inventory, 1 transfer, 2 reception, 3 supplier return) and the
                                // header number. The device is cleared only after every send and
                                // the count check, so an earlier failure leaves the scans on the
                                // device. Returning here ends the port loop after the first
                                // imported device.
                                return true;
                            }
                        }
                        catch (FENBEZO_Exception eFENBEZO)
                        {
                            // Licence and count errors are rethrown rather than logged, so they
                            // stop the whole import instead of moving on to the next port.
                            throw eFENBEZO;
                        }
                        catch (Exception e)
                        {
                            // Any other error on a port is logged as a communication warning, and
                            // the next port is tried.
                            ctx.Logs.Warning(e, LoadResources.LoadPack.StringFormat("Erreur de communication: {0}", sSport));
                        }
                        finally
                        {
                            //CSP_restore
                            miRestore.Invoke(null, null);
                        }
                    }
                }
                #endregion Import de barcodes 

                // Reached only when no port completed an import.
                return bHasPortCOMTested;

            }
            catch (FENBEZO_Exception Eueg)
            {
                throw Eueg;
            }
            catch (Exception E)
            {
                ctx.Logs.Warning(E);

            }
            return false;
        }

        /// <summary>
        /// Télécharger les OPN et vérifier que celui connecté en est un 
        /// </summary>
        /// <param name="Source"></param>
        /// <param name="DeviceType"></param>
        /// <param name="DeviceSerial"></param>
        static internal object _CheckDevice(TemplateObjet.ProgressTraitment Source, string DeviceType, string DeviceSerial)
        {
            // The query carries the current licence's identifiers, the device type and the
            // URL-encoded serial.
            HttpClient client = new HttpClient();
            string res = client.DownloadString("https://licences.example/licence-validation/?action=device-check&licence_id=" + LienSGBDM.SGBDM.Replicateur.CurrentLicence.LicenceID + "&passphrase=" + LienSGBDM.SGBDM.Replicateur.CurrentLicence.Passphrase + "&type=" + DeviceType + "&serial=" + System.Web.HttpUtility.UrlEncode(DeviceSerial));

            // Replies map to the codes ImportFromOPN2001 expects: OK gives 0, NOK gives 1 and ERR
            // gives -1.
            if (res == "OK")
                return 0;
            else if (res == "ERR")
                return -1;
            else if (res == "NOK")
                return 1;
            else if(res.StartsWith("CHECK:"))
            {
                JavaScriptSerializer ser = new JavaScriptSerializer();

                // A reply starting with CHECK: carries a JSON string array after those six
                // characters, which is returned as the list of proposed devices.
                return ser.Deserialize<string[]>(res.Substring(6));
            }
            // Any other reply is treated like ERR.
            return -1;

        }

        /// <summary>
        /// Asks the licence server to replace OldSerial with NewSerial for the device type. It
        /// returns true on OK and false on NOK, and throws with a translated "server unavailable"
        /// message on ERR or any other reply.
        /// </summary>
        static internal bool _ChangeDevice(TemplateObjet.ProgressTraitment Source, string DeviceType, string OldSerial, string NewSerial)
        {
            HttpClient client = new HttpClient();
            // Both serials are URL-encoded before being appended to the query.
            string res = client.DownloadString("https://licences.example/licence-validation/?action=device-change&licence_id=" + LienSGBDM.SGBDM.Replicateur.CurrentLicence.LicenceID + "&passphrase=" + LienSGBDM.SGBDM.Replicateur.CurrentLicence.Passphrase + "&type=" + DeviceType + "&old=" + HttpUtility.UrlEncode(OldSerial) + "&new=" + HttpUtility.UrlEncode(NewSerial));

            if (res == "OK")
                return true;
            else if (res == "ERR")
                throw new Exception(LoadResources.LoadPack.Translate("Impossible d'utiliser cet appareil, le serveur de licences est indisponible !"));
            else if (res == "NOK")
                return false;

            throw new Exception(LoadResources.LoadPack.Translate("Impossible d'utiliser cet appareil, le serveur de licences est indisponible !"));
        }
    }
}
