/*
 * Moves data between a handheld barcode terminal on a serial port and the database: it either
 * imports scanned movements or sends the terminal the barcode table. Comunication opens every COM
 * port it can with the chosen model's settings. It starts one thread per port that sends READ
 * until that port answers ACK, plus a thread that watches for cancellation, and waits up to a
 * minute on their events. On the port that answered, checksummed and sequence-numbered frames are
 * acknowledged and stored one per line in a temporary file; an EAN request is answered with frames
 * built from the code table instead. The file is then parsed into header and line instructions,
 * which _Enregistrement sends to the replicator in batches.
 */
using DesignProgress;
using static SaisieCodeBarres.ListeSaisie;
using LoadResources;
using logger;
using Port;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using TemplateObjet;
using TemplateObjet.API;

namespace SaisieCodeBarres.Communication
{
	/// <summary>
	/// ComPortable est une classe permmetant d'importer des
	/// mouvements lus par le lecteur de code à barre dans la base de données
	/// </summary>
	class ComPortable
	{
		/// <summary>
		/// Protocol words, each sent followed by _Ternimal: READ asks a terminal to start, ACK and
		/// NAK accept or reject a frame, and OVER ends the exchange in either direction.
		/// </summary>
		readonly string _Read;
		readonly string _Ack;
		readonly string _Ternimal;
		readonly string _Over;
		readonly string _Nak;

		/// <summary>
		/// Constructeur par défaut.
		/// </summary>
		public ComPortable()
		{
			_Read = "READ";
			_Ack = "ACK";
			// Character 13 is the carriage return that ends every command sent; the same value 13
			// is passed to UtilPlus.ReadTo when reading.
			_Ternimal = ((char)13).ToString();
			_Over = "OVER";
			_Nak = "NAK";
		}

		// thread synchro
		static readonly object _Mutex = new object();

		/// <summary>
		/// Shared with the port threads, which reach their own event through the dictionary; both
		/// are built in Comunication before any thread starts, so the threads never see them unset.
		/// </summary>
		AutoResetEvent _AutoResetEventCancel = null;
		Dictionary<SerialPort, AutoResetEvent> _DicAutoEvent = null;

		/// <summary>
		/// Baud rates used for the models and by the IrDA speed probe in _FillDCB.
		/// </summary>
		const int CBR_9600 = 9600;
		const int CBR_38400 = 38400;
		const int CBR_115200 = 115200;
		const int CBR_57600 = 57600;
		const int CBR_19200 = 19200;

		/// <summary>
		/// Methode permettant de communiquer avec le portable.
		/// </summary>
		/// <param name="ContexteMetier">Contexte métier.</param>
		/// <param name="typeportable">Type de portables.</param>
		/// <param name="No_Entete">No d'entête.</param>
		public void Comunication(ContexteMetier ContexteMetier, TypePortableInv typeportable, long? No_Entete, ListeSaisieType? typeChoisi = null)
		{
			// list des ports
			List<Port.RS232> listport;
			int BaudRate = 0;

			// _Mutex is static, so only one exchange runs at a time across all instances of this
			// class, and the ports are not opened twice.
			lock (_Mutex)
			{
				listport = new List<Port.RS232>();
				try
				{
					foreach (string PortName in SerialPort.GetPortNames())
					{
						Port.RS232 rs232 = new Port.RS232();
						// With a threshold of 1, data events fire on every byte; a 5 second read
						// timeout bounds each frame read in the reception loop.
						rs232.SerialPort.ReceivedBytesThreshold = 1;
						rs232.SerialPort.ReadTimeout = 5000;
						rs232.SerialPort.PortName = PortName;
						// Every supported model uses 8 data bits, no parity and one stop bit; only
						// the speed differs. OPN_2001 throws, and an unknown type returns, in
						// which case the finally block closes the ports already opened.
						switch (typeportable)
						{
							case TypePortableInv.OPL_97xx:
							case TypePortableInv.OPH_10xx:
							case TypePortableInv.OPH_1005:
								BaudRate = CBR_19200;
								rs232.SerialPort.BaudRate = BaudRate;
								rs232.SerialPort.DataBits = 8;
								rs232.SerialPort.Parity = System.IO.Ports.Parity.None;
								rs232.SerialPort.StopBits = System.IO.Ports.StopBits.One;
								break;
							case TypePortableInv.OPN_2001:
								throw new NotSupportedException();
							case TypePortableInv.PHL1700:
							case TypePortableInv.PHL1700IRDA:
								BaudRate = CBR_9600;
								rs232.SerialPort.BaudRate = BaudRate;
								rs232.SerialPort.DataBits = 8;
								rs232.SerialPort.Parity = System.IO.Ports.Parity.None;
								rs232.SerialPort.StopBits = System.IO.Ports.StopBits.One;
								break;
							case TypePortableInv.PHL2700:
								BaudRate = CBR_19200;
								rs232.SerialPort.BaudRate = BaudRate;
								rs232.SerialPort.DataBits = 8;
								rs232.SerialPort.Parity = System.IO.Ports.Parity.None;
								rs232.SerialPort.StopBits = System.IO.Ports.StopBits.One;
								break;
							case TypePortableInv.CPT711:
							case TypePortableInv.CPT720:
								BaudRate = CBR_115200;
								rs232.SerialPort.BaudRate = BaudRate;
								rs232.SerialPort.DataBits = 8;
								rs232.SerialPort.Parity = System.IO.Ports.Parity.None;
								rs232.SerialPort.StopBits = System.IO.Ports.StopBits.One;
								break;
							case TypePortableInv.CPT8000:
								BaudRate = CBR_115200;
								rs232.SerialPort.BaudRate = BaudRate;
								rs232.SerialPort.DataBits = 8;
								rs232.SerialPort.Parity = System.IO.Ports.Parity.None;
								rs232.SerialPort.StopBits = System.IO.Ports.StopBits.One;
								break;
							default:
								return;
						}
						try
						{
							// A port that cannot be opened, such as one already in use, is skipped
							// without error, so listport holds only ports that opened.
							rs232.Open();
							listport.Add(rs232);
						}
						catch
						{
						}
					}
					// plus de port
					if (listport.Count == 0)
						throw new FENBEZO_Exception(16777359);
					_DicAutoEvent = new Dictionary<SerialPort, AutoResetEvent>();
					// One handle per opened port in listport order, plus the cancel handle last,
					// so a WaitAny index below listport.Count is also the index of the winning
					// port. WaitAny accepts at most 64 handles.
					AutoResetEvent[] WaitObjects = new AutoResetEvent[listport.Count + 1];
					int index = 0;
					// on creer les handles des events pour la lecture parallele
					// pour savoir s'il y a eu une reponse
					foreach (RS232 rs232 in listport)
					{
						WaitObjects[index] = new AutoResetEvent(false);
						_DicAutoEvent.Add(rs232.SerialPort, WaitObjects[index]);
						index++;
					}
					// un dernier pour l'annulation
					_AutoResetEventCancel = new AutoResetEvent(false);
					WaitObjects[WaitObjects.Length - 1] = _AutoResetEventCancel;
					List<Thread> listThread = new List<Thread>();
					// on balance les threads
					foreach (RS232 rs232 in listport)
					{
						// Each thread receives the port and the model in an object array, which
						// _ThreadStart unpacks in that order.
						Thread thread = new Thread(_ThreadStart);
						listThread.Add(thread);
						thread.Start(new object[] { rs232.SerialPort, typeportable });
					}
					Thread threadcancel = new Thread(_ThreadStartCancel);
					threadcancel.Start(ContexteMetier.ProgressTraitment);
					// on recupere l'index du premier ayant répondu
					index = WaitHandle.WaitAny(WaitObjects, 60000, true);
					int iBar = 0;
					// on vérifie que ce n'est pas le handle d' anulation
					if (index >= 0 && index < listport.Count)
					{
						// arret des threads inutiles
						for (int i = 0; i < listThread.Count; i++)
						{
							// The winning thread has already left its loop after setting its
							// event; every other port is closed and its thread aborted, so only
							// one terminal stays in the exchange.
							if (index != i)
							{
								listport[i].Close();
								listThread[i].Abort();
							}
						}
						// iTrame counts consecutive failed frames; three failures in a row,
						// whether NAK or timeout, end the loop. SequenceNo is the number expected
						// in the first byte of the next frame.
						int iTrame = 0;
						byte SequenceNo = 0;
						bool Exit = false;
						var TempFile = Path.GetTempFileName();
						var TempFileWrite = new StreamWriter(TempFile, true);
						try
						{
							try
							{
								// Stays 0 while frames are being received; it becomes 1 after an
								// EAN exchange so that the next pass leaves the loop.
								int Type_File = 0;
								while (iTrame < 3)
								{
									iTrame++;
									List<byte> listinfo = null;
									bool Parse = false;
									try
									{
										ContexteMetier.ProgressTraitment.CancelCheck();
										switch (Type_File)
										{
											case 0:
												listinfo = UtilPlus.ReadTo(listport[index].SerialPort, 13);
												Thread.Sleep(10);
												string Retour = UtilPlus.ConvertChaineCommande(listinfo);
												// OVER from the terminal means all frames were sent;
												// only this path sets Exit, and without it nothing
												// is imported.
												if (Retour.IndexOf(_Over) == 0)
												{
													Exit = true;
												}
												else if (listinfo.Count == 0)
												{
													// A frame is refused when it is empty, carries the
													// wrong sequence number, or fails the checksum.
													// iTrame is not reset, so the terminal gets up to
													// three tries.
													listport[index].Write(_Nak + _Ternimal);
												}
												else if (listinfo[0] != SequenceNo)
												{
													listport[index].Write(_Nak + _Ternimal);
												}
												else if (!UtilPlus.CheckSum(listinfo))
												{
													listport[index].Write(_Nak + _Ternimal);
												}
												else
												{
													listport[index].Write(_Ack + _Ternimal);
													Parse = true;
													// Sequence numbers cycle 0 to 9, so after frame 9
													// the next expected number is 0. Resetting iTrame
													// gives the next frame three fresh tries.
													SequenceNo = (byte)((SequenceNo + 1) % 10);
													iTrame = 0;
												}
												break;
											case 1:
												Exit = true;
												break;
										}
									}
									catch (TimeoutException)
									{
										// A frame that does not arrive within the read timeout is
										// refused like a bad one and counts toward the three
										// failures.
										listport[index].Write(_Nak + _Ternimal);
									}
									Thread.Sleep(10);
									// on parse alors si Ack
									if (Parse)
									{
										// on retransforme la trame
										string sattribut = UtilPlus.ConvertChaine(listinfo);
										int cptmax;
										// The first accepted frame is the header, which names the
										// file type and, for INV, TRA, LIV and RF, carries a count
										// used only to size the progress step.
										if (iBar == 0)
										{
											// on regarde si le fichier ne contien pas un numero d"inventaire
											cptmax = 0;
											if (sattribut.ToUpper().IndexOf("INV") == 0)
											{
												// For example "INV125" gives cptmax 125 and leaves
												// "INV" as the line stored. A header with no digits
												// after the prefix makes Convert.ToInt32 throw
												// FormatException, which ends the exchange.
												cptmax = Convert.ToInt32(sattribut.Substring(3, sattribut.Length - 3));
												sattribut = sattribut.Substring(0, 3).ToUpper();
											}
											else if (sattribut.ToUpper().IndexOf("TRA") == 0)
											{
												cptmax = Convert.ToInt32(sattribut.Substring(3, sattribut.Length - 3));
												sattribut = sattribut.Substring(0, 3).ToUpper();
											}
											else if (sattribut.ToUpper().IndexOf("LIV") == 0)
											{
												cptmax = Convert.ToInt32(sattribut.Substring(3, sattribut.Length - 3));
												sattribut = sattribut.Substring(0, 3).ToUpper();
											}
											else if (sattribut.ToUpper().IndexOf("RF") == 0)
											{
												cptmax = Convert.ToInt32(sattribut.Substring(2, sattribut.Length - 2));
												sattribut = sattribut.Substring(0, 2).ToUpper();
											}
											else if (sattribut.ToUpper().IndexOf("EAN") == 0)
											{
												// on demande d'abord le nombre de barre
												Type_File = 1;
												sattribut = sattribut.Substring(0, 3).ToUpper();
												// EAN means the terminal asks for the barcode table.
												// The first frame sent holds the row count of table
												// code plus one, written as ASCII digits after a new
												// sequence byte.
												ContexteMetier.SQLReader("SELECT count(*) FROM code ",
													delegate (SQLReaderResult data)
													{
														// on envoie le nombre de barres
														SequenceNo = (byte)((SequenceNo + 1) % 10);
														listinfo.Clear();
														listinfo.Add(SequenceNo);
														cptmax = data.DataReader.GetInt32(0) + 1;
														foreach (char c in cptmax.ToString())
															listinfo.Add((byte)c);
														PosteSurPortable(listinfo, listport[index]);
														SequenceNo = (byte)((SequenceNo + 1) % 10);
														listinfo.Clear();
														listinfo.Add(SequenceNo);
														ContexteMetier.ProgressTraitment.Stats.ChangeToStep(1, cptmax);
														ContexteMetier.ProgressTraitment.Stats[1].Description = LoadPack.StringFormat("Communication sur le port : {0}", listport[index].SerialPort.PortName);
														ContexteMetier.ProgressTraitment.Stats.Invalidate();
													}
												);
												int nbbar = 0;
												// Each row adds 7 bytes for the code, padded to 14
												// digits, and 3 bytes for the stock, so a frame
												// holds 10 codes, or 100 bytes after its sequence
												// byte. The frame is then posted and a new one
												// started with the next sequence number.
												ContexteMetier.SQLReader(string.Format("SELECT distinct code::decimal, a.stock FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN article AS a ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille AND a.no_magasin = {0}) WHERE type = 0 or type = 1 ORDER BY code::decimal", 16384),
													delegate (SQLReaderResult data)
													{
														// par defaut 14
														// on traite
														ComparteDecimal(listinfo, data.DataReader.GetString(0).Trim().PadLeft(14, '0'));
														int stock = data.DataReader.GetInt32(1);
														// The stock is clamped to 0 through 999999 so that
														// it always fits in 6 digits and 3 packed bytes.
														if (stock > 999999)
															stock = 999999;
														if (stock < 0)
															stock = 0;
														ComparteDecimal(listinfo, string.Format("{0:000000}", stock));
														if (++nbbar >= 10)
														{
															PosteSurPortable(listinfo, listport[index]);
															SequenceNo = (byte)((SequenceNo + 1) % 10);
															listinfo.Clear();
															listinfo.Add(SequenceNo);
															nbbar = 0;
														}
														ContexteMetier.ProgressTraitment.Stats.CurrentNbMade++;
													}
												);
												Thread.Sleep(1);
												// on finalise
												if (listinfo.Count > 1)
												{
													PosteSurPortable(listinfo, listport[index]);
												}
												// fin de lecture
												listport[index].Write(_Over + _Ternimal);
											}
											else
												throw new FENBEZO_Exception(16777340, LoadPack.Translate("Fichier incompatible"));
											// The progress step is sized from the header count
											// plus 8, which leaves room for the header lines
											// written before the data lines.
											ContexteMetier.ProgressTraitment.Stats.ChangeToStep(1, cptmax + 8);
											ContexteMetier.ProgressTraitment.Stats[1].Description = LoadPack.StringFormat("Communication sur le port : {0}", listport[index].SerialPort.PortName);
											ContexteMetier.ProgressTraitment.Stats.Invalidate();
										}
										TempFileWrite.WriteLine(sattribut);
										iBar++;
										ContexteMetier.ProgressTraitment.Stats.CurrentNbMade++;
									}
								}
							}
							finally
							{
								// Closing the writer before the file is read back flushes every
								// received line to disk.
								TempFileWrite.Close();
							}
							// on regarde si il a fini normalement
							if (Exit)
							{
								// Progress for the import is sized by iBar, the number of lines
								// written to the temporary file.
								ContexteMetier.ProgressTraitment.Stats.ChangeToStep(2, iBar);
								StreamReader TempFileRead = new StreamReader(TempFile);
								try
								{
									// Phase two reads the stored lines in order: 0 is the type, 1
									// the date, 2 the internal number, 3 the store code, and later
									// lines are data. Type_File becomes 0 to 4 for INV, TRA, LIV,
									// RF and EAN.
									int Type_File = -1;
									DateTime Date = DateTime.MinValue;
									string No_Ent = "";
									string No_Magasin = "%nil%";
									string No_MagasinCible = "%nil%";
									string No_MagasinSource = "%nil%";
									string No_Inter = "";
									// When a header number is supplied, every data line is added
									// to that existing header and no new header is created.
									if (No_Entete != null)
										No_Ent = No_Entete.ToString();
									Instructions Inst = new Instructions();
									int CptIns = 0;
									int iLigne = 0;
									while (!TempFileRead.EndOfStream)
									{
										ContexteMetier.ProgressTraitment.CancelCheck();
										string sattribut = TempFileRead.ReadLine();
										ContexteMetier.ProgressTraitment.Stats.CurrentNbMade++;
										switch (iLigne)
										{
											case 0:
												// c'est un inventaire ou ...
												switch (sattribut)
												{
													case "INV":
														Type_File = 0;
														// When the caller chose a list type, the file must
														// match it; an EAN file is accepted only when no
														// type was chosen.
														if(typeChoisi == null || typeChoisi == ListeSaisieType.Inventaire)
															break;
														throw new FENBEZO_Exception(16777340, LoadPack.Translate("Fichier incompatible"));
													case "TRA":
														Type_File = 1;
														if(typeChoisi == null || typeChoisi == ListeSaisieType.Transfert)
															break;
														throw new FENBEZO_Exception(16777340, LoadPack.Translate("Fichier incompatible"));
													case "LIV":
														Type_File = 2;
														if (typeChoisi == null || typeChoisi == ListeSaisieType.Reception)
															break;
														throw new FENBEZO_Exception(16777340, LoadPack.Translate("Fichier incompatible"));
													case "RF":
														Type_File = 3;
														if (typeChoisi == null || typeChoisi == ListeSaisieType.RetourFournisseur)
															break;
														throw new FENBEZO_Exception(16777340, LoadPack.Translate("Fichier incompatible"));
													case "EAN":
														Type_File = 4;
														if (typeChoisi == null)
															break;
														throw new FENBEZO_Exception(16777340, LoadPack.Translate("Fichier incompatible"));
													default:
														throw new FENBEZO_Exception(16777340, LoadPack.Translate("Fichier incompatible"));
												}
												break;
											case 1:
												try
												{
													Date = FormatDate.GetDate(sattribut);
												}
												catch (Exception ex)
												{
													// The message includes the raw line and its trimmed
													// length, to help when a date does not parse.
													throw new FENBEZO_Exception(ex, 16777340, LoadPack.StringFormat("Fichier incompatible: {0} {1}", sattribut, sattribut.Trim().Length));
												}
												break;
											case 2:
												// Keeps only the text before the first null
												// character, so any null padding from the frame is
												// dropped.
												No_Inter = sattribut.Split('\0')[0];
												break;
											case 3:
												// A transfer takes its stores from a d/c data line
												// instead of this line, so it is ignored for type 1.
												if (Type_File == 1)
												{
												}
												else
												{
													No_Magasin = _LectureMagasin(ContexteMetier, sattribut);
												}
												break;
											default:
												// la ligne 4 n'est une ligne de données que pour un inventaire
												if (iLigne == 4 && Type_File != 0)
													break;
												if (sattribut.Length > 0)
													sattribut = sattribut.ToLower();
												else
													break;
												// on traite le magasin source et cible
												if (sattribut.Length >= 8 && sattribut[0] == 'd' && sattribut[4] == 'c' && FormatString.IsNumeric(sattribut.Substring(1, 3)) && FormatString.IsNumeric(sattribut.Substring(5, 3)))
												{
													No_MagasinSource = _LectureMagasin(ContexteMetier, sattribut.Substring(1, 3));
													No_MagasinCible = _LectureMagasin(ContexteMetier, sattribut.Substring(5, 3));
													continue;
												}
												// A data line is an article code and a quantity
												// separated by q, for example "3700123q5" gives
												// article "3700123" and quantity 5. A line without q
												// is skipped, and only the text between the first
												// and second q is used as the quantity.
												string[] info1split = sattribut.ToLower().Split('q');
												if (info1split.Length <= 1)
													continue;
												// on traite l'article et la quantité
												string info1 = info1split[0];
												int info2 = 0;
												try
												{
													info2 = Convert.ToInt32(info1split[1]);
												}
												catch
												{
													// A quantity that does not convert is logged as a
													// warning and the line is skipped, so the import
													// continues.
													ContexteMetier.Logs.Warning("Erreur quantité ! : " + info1split[1]);
													continue;
												}
												switch (Type_File)
												{
													case 0:
														// inventaire
														#region INV
														if (No_Ent == "")
														{
															// While no header number is known, the first item
															// creates the header instruction and later items are
															// nested inside it. After the first batch is sent,
															// No_Ent holds the returned number and each item
															// becomes a standalone line instruction that refers
															// to it.
															if (Inst.Count == 0)
																Inst.Add(GestionBase.Add.EntInvBar(No_Inter, "%nil%", No_Magasin, Date, info1, info2));
															else
																Inst[0].Instructions.Add(GestionBase.Add.InvCode(info1, info2, No_Ent));
														}
														else
															Inst.Add(GestionBase.Add.InvCode(info1, info2, No_Ent));
														#endregion
														break;
													case 1:
														// transfert
														#region TRA
														if (No_Ent == "")
														{
															if (Inst.Count == 0)
																Inst.Add(piu_GestionStock.Metier.Mouvement.MetierMvt.EntTraBar(No_Inter, Parametre.CurrentUser.Params.LocalComportement.CollectionDefaut, Date, 1.0m, piu_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.TransferLivre, info1, info2, No_MagasinSource, No_MagasinCible));
															else
																Inst[0].Instructions.Add(piu_GestionStock.Metier.Mouvement.MetierMvt.TraCode(info1, info2, No_MagasinSource, No_MagasinCible, No_Ent));
														}
														else
															Inst.Add(piu_GestionStock.Metier.Mouvement.MetierMvt.TraCode(info1, info2, No_MagasinSource, No_MagasinCible, No_Ent));
														#endregion
														break;
													case 2:
														// reception
														#region Réception
														if (No_Ent == "")
														{
															if (Inst.Count == 0)
																Inst.Add(GestionBase.Add.EntRecBar(No_Inter, Parametre.CurrentUser.Params.LocalComportement.CollectionDefaut, No_Magasin, Date, 1.0m, OpRec.Reception, info1, info2, 0.0m, 0.0m, new List<string>()));
															else
																Inst[0].Instructions.Add(GestionBase.Add.RecCode(info1, info2, 0.0m, 0.0m, No_Ent));
														}
														else
															Inst.Add(GestionBase.Add.RecCode(info1, info2, 0.0m, 0.0m, No_Ent));
														#endregion
														break;
													case 3:
														// retour
														#region Retour
														if (No_Ent == "")
														{
															if (Inst.Count == 0)
																Inst.Add(GestionBase.Add.EntMvtBar(No_Inter, Parametre.CurrentUser.Params.LocalComportement.CollectionDefaut, No_Magasin, Date, OpMvt.Retour, info1, info2));
															else
																Inst[0].Instructions.Add(GestionBase.Add.MvtCode(info1, info2, No_Ent));
														}
														else
															Inst.Add(GestionBase.Add.MvtCode(info1, info2, No_Ent));
														#endregion
														break;
												}
												CptIns++;
												// envoi par paquets
												if (CptIns > 20 && Inst.Count > 0)
												{
													_Enregistrement(ContexteMetier,
														ref No_Ent,
														ref CptIns,
														Inst,
														Type_File
													);
												}
												break;
										}
										iLigne++;
									}
									// Sends whatever is left after the last data line. If no batch
									// was ever sent, this is the call that creates the header and
									// returns its number.
									if (Inst.Count > 0)
									{
										_Enregistrement(ContexteMetier,
											ref No_Ent,
											ref CptIns,
											Inst,
											Type_File
										);
									}
									// on finalise l'entete
									if (No_Ent != "")
									{
										// Once a header exists, a final update sets its maj field
										// to 0 in the table matching the file type.
										InstUpdateNoInterne InstUpdateNo_Interne = null;
										switch (Type_File)
										{
											case 0:
												InstUpdateNo_Interne = new InstUpdateNoInterne("entinvbar", new Field[] { new Field("maj", 0) }, No_Ent);
												break;
											case 1:
												InstUpdateNo_Interne = new InstUpdateNoInterne("enttrabar", new Field[] { new Field("maj", 0) }, No_Ent);
												break;
											case 2:
												InstUpdateNo_Interne = new InstUpdateNoInterne("entrecbar", new Field[] { new Field("maj", 0) }, No_Ent);
												break;
											case 3:
												InstUpdateNo_Interne = new InstUpdateNoInterne("entmvtbar", new Field[] { new Field("maj", 0) }, No_Ent);
												break;
										}
										Inst.Add(InstUpdateNo_Interne);
										_Enregistrement(ContexteMetier,
											ref No_Ent,
											ref CptIns,
											Inst,
											Type_File
										);
									}
									// The caller receives the file type and the header number
									// through the progress context.
									ContexteMetier.ProgressTraitment.ContextReturnData = new object[] { Type_File, No_Ent };
								}
								finally
								{
									TempFileRead.Close();
								}
							}
						}
						finally
						{
							// The temporary file is removed on every exit, including exceptions
							// and exchanges that ended without OVER.
							File.Delete(TempFile);
						}
					}
					// aucun portable n'a répondu
					else if (index != listport.Count)
						throw new FENBEZO_Exception(150995002);
				}
				finally
				{
					// on ferme et detruit tout
					foreach (RS232 rs232 in listport)
						rs232.Close();
				}
			}
		}

		#region routine de communication d'envoi de donnée
		/// <summary>
		/// Packs a string of decimal digits two per byte, the first digit in the high nibble. For
		/// example "0123" gives 0x01 then 0x23. The length must be even, or reading code[j + 1]
		/// throws. Both callers pad to 14 or 6 digits. Each char is reduced to its digit value
		/// before packing.
		/// </summary>
		void ComparteDecimal(List<byte> info, string code)
		{
			for (int j = 0; j < code.Length; j += 2)
			{
				char s = code[j];
				char s2 = code[j + 1];
				// Convert.ToInt16 on a char gives its character code, for example 0x31 for '1'.
				// Shifting it gives 0x310, and the byte cast keeps 0x10, so only the digit
				// survives in the high nibble.
				byte tmp = (byte)(Convert.ToInt16(s) << 4);
				tmp += (byte)(s2 - '0');
				info.Add(tmp);
			}
		}

		/// <summary>
		/// Routine de communiation avec le portable.
		/// </summary>
		/// <param name="info">Information sur le reglage du port.</param>
		/// <param name="rs232">Serial port.</param>
		void PosteSurPortable(List<byte> info, RS232 rs232)
		{
			// The checksum is appended once, before any retry, so every resend carries the same
			// bytes.
			UtilPlus.AddCheckSum(info);

			int i;
			// Sends the frame and reads the reply, up to 10 times, stopping at the first reply
			// that starts with ACK. Any exception raised by the write or the read is not caught
			// here and leaves at once.
			for (i = 0; i < 10; i++)
			{
				rs232.Write(info.ToArray());
				Thread.Sleep(10);
				string answer = UtilPlus.ConvertChaineCommande(UtilPlus.ReadTo(rs232.SerialPort, 13));
				if (answer.IndexOf(_Ack) == 0)
					break;
			}
			if (i >= 10)
				throw new TimeoutException();
		}

		void _Enregistrement(ContexteMetier ContexteMetier,
			ref string No_Ent,
			ref int CptIns,
			Instructions Inst,
			int Type_File
		)
		{
			// Inventory files are sent as inventory jobs and all other types as movement jobs,
			// with immediate replication priority.
			Constantes.JobTypes jobType = Constantes.JobTypes.et_Mouvement;
			if (Type_File == 0)
				jobType = Constantes.JobTypes.et_Inventaire;
			// on envoie et on liste directement si no_interne
			NoReturns n = ContexteMetier.SendToReplicateur(Inst, Constantes.RepPriorities.NowReplicate, jobType);
			// Both the counter and the instruction list are reset here, which lets the caller
			// start its next batch from empty.
			CptIns = 0;
			Inst.Clear();
			// on stock le no inter
			if (No_Ent == "")
				switch (Type_File)
				{
					case 0:
						No_Ent = n.ReturnNo_Interne("entinvbar");
						break;
					case 1:
						No_Ent = n.ReturnNo_Interne("enttrabar");
						break;
					case 2:
						No_Ent = n.ReturnNo_Interne("entrecbar");
						break;
					case 3:
						No_Ent = n.ReturnNo_Interne("entmvtbar");
						break;
				}
		}
		#endregion

		#region Routine de fin de thread
		/// <summary>
		/// Routine de fin de thread permettant de lire le port.
		/// </summary>
		/// <param name="Data"></param>
		void _ThreadStart(object Data)
		{
			object[] info = Data as object[];
			SerialPort SerialPort = (SerialPort)info[0];
			TypePortableInv typeportable = (TypePortableInv)info[1];

			// si read_to passe 10 fois on le jette
			int index = 0;
			try
			{
				// The CPT8000 first has its IrDA module's speed detected and set through _FillDCB,
				// which closes and reopens the port.
				if (typeportable == TypePortableInv.CPT8000)
					_FillDCB(SerialPort, SerialPort.BaudRate);
				// Up to 10 attempts per port. A read timeout only moves on to the next attempt;
				// any other exception, including the abort used on losing threads, ends the thread
				// without signalling.
				for (index = 0;
					index < 10;
					index++)
				{
					try
					{
						switch (typeportable)
						{
							case TypePortableInv.OPL_97xx:
							case TypePortableInv.PHL1700IRDA:
							case TypePortableInv.CPT711:
							case TypePortableInv.CPT720:
								// These models sit behind an IrDA LiteLink module that is reset
								// and set to the port's speed before each READ.
								_Init_irda_litelink(SerialPort);
								break;
						}
						SerialPort.Write(_Read + _Ternimal);
						Thread.Sleep(500);
						string answer = UtilPlus.ConvertChaineCommande(UtilPlus.ReadTo(SerialPort, 13));
						if (answer.IndexOf(_Ack) == 0)
						{
							Thread.Sleep(10);
							// Signals this port's event so that WaitAny in Comunication returns
							// this port's index.
							_DicAutoEvent[SerialPort].Set();
							break;
						}
					}
					catch (TimeoutException)
					{
					}
				}
			}
			catch (TimeoutException)
			{
			}
			catch (InvalidOperationException)
			{
			}
			catch (ThreadAbortException)
			{
			}
			catch
			{
			}
		}
		void _ThreadStartCancel(object Data)
		{
			var ProgressTraitment = (Traitment)Data;
			try
			{
				while (true)
				{
					// Sleeps in one-second steps until the progress context raises
					// CancelException, then sets the cancel event, which is last in the WaitAny
					// array.
					ProgressTraitment.CancelableSleep(1000);
				}
			}
			catch (CancelException)
			{
				_AutoResetEventCancel.Set();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Configuration du module IrDA LiteLink afin d'atteindre la vitesse de Com.
		/// </summary>
		void _Init_irda_litelink(SerialPort SerialPort)
		{
			int nb_pulse = 0;
			int nbaud = SerialPort.BaudRate;
			// The number of DTR pulses selects the module speed, for example 19200 gives 3 pulses
			// and 115200 none. Any other rate only raises RTS and DTR, without a reset.
			switch (nbaud)
			{
				case 115200:
					nb_pulse = 0;
					break;
				case 57600:
					nb_pulse = 1;
					break;
				case 38400:
					nb_pulse = 2;
					break;
				case 19200:
					nb_pulse = 3;
					break;
				case 9600:
					nb_pulse = 4;
					break;
				case 4800:
					nb_pulse = 5;
					break;
				case 2400:
					nb_pulse = 6;
					break;
				default:
					SerialPort.RtsEnable = true;
					SerialPort.DtrEnable = true;
					return;
			}

			// reset du module
			SerialPort.DtrEnable = false;
			SerialPort.RtsEnable = false;
			Thread.Sleep(200);
			SerialPort.DtrEnable = true;
			SerialPort.RtsEnable = true;
			Thread.Sleep(500);

			// debut de serialisation
			SerialPort.RtsEnable = false;
			Thread.Sleep(1);
			SerialPort.RtsEnable = true;
			Thread.Sleep(1);

			// réglage vitesse LiteLink
			for (int i = 0; i < nb_pulse; i++)
			{
				SerialPort.DtrEnable = false;
				Thread.Sleep(1);
				SerialPort.DtrEnable = true;
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// Detecte la vitesse suportée, change les options et passe le module en Normal Mode
		/// </summary>
		/// <param name="nBaud"></param>
		void _FillDCB(SerialPort SerialPort, int nBaud)
		{
			// The port is reopened at 115200 8N1 with 1 second timeouts; these timeouts stay on
			// the port for the rest of the exchange.
			SerialPort.Close();

			SerialPort.BaudRate = CBR_115200;
			SerialPort.DataBits = 8;
			SerialPort.Parity = System.IO.Ports.Parity.None;
			SerialPort.StopBits = System.IO.Ports.StopBits.One;
			SerialPort.Handshake = System.IO.Ports.Handshake.None;
			SerialPort.ReadTimeout = 1000;
			SerialPort.WriteTimeout = 1000;
			SerialPort.WriteBufferSize = 256;
			SerialPort.ReadBufferSize = 256;
			SerialPort.RtsEnable = true;
			SerialPort.DtrEnable = true;

			SerialPort.Open();

			// délai attente module prêt
			int nDlyTime = 100;
			Thread.Sleep(nDlyTime);

			// Init variables
			int nSpeed = 0;
			// Try default speeds
			if (_TestIR(SerialPort, CBR_9600, ref nDlyTime))
			{
				nSpeed = 9600;
			}
			else if (_TestIR(SerialPort, CBR_38400, ref nDlyTime))
			{
				nSpeed = 38400;
			}
			else if (_TestIR(SerialPort, CBR_115200, ref nDlyTime))
			{
				nSpeed = 115200;
			}
			else if (_TestIR(SerialPort, CBR_57600, ref nDlyTime))
			{
				nSpeed = 57600;
			}
			else if (_TestIR(SerialPort, CBR_19200, ref nDlyTime))
			{
				nSpeed = 19200;
			}
			else
			{
				return;
			}

			SerialPort.Close();

			SerialPort.BaudRate = nSpeed;
			// RTS low while the module is open at the detected speed lets the following bytes
			// reach the module as commands.
			SerialPort.RtsEnable = false;

			SerialPort.Open();

			Thread.Sleep(nDlyTime);

			// patch: lite link mode and change baud

			// Pulse (0x07) -> Pulse = new default setting
			byte _byte = 0x07;
			SerialPort.Write(new byte[] { _byte }, 0, 1);
			Thread.Sleep(nDlyTime);

			// Chooses the command byte and final speed from the requested rate; any rate not
			// listed falls back to 9600 with byte 0x32.
			if (nBaud == CBR_115200)
			{
				nSpeed = CBR_115200;
				_byte = 0x36;
			}
			else if (nBaud == CBR_57600)
			{
				nSpeed = CBR_57600;
				_byte = 0x35;
			}
			else if (nBaud == CBR_38400)
			{
				nSpeed = CBR_38400;
				_byte = 0x34;
			}
			else if (nBaud == CBR_19200)
			{
				nSpeed = CBR_19200;
				_byte = 0x33;
			}
			else
			{
				nSpeed = CBR_9600;
				_byte = 0x32;
			}

			SerialPort.Write(new byte[] { _byte }, 0, 1);
			Thread.Sleep(nDlyTime);

			// Q -> Normal mode

			_byte = 0x51;
			SerialPort.Write(new byte[] { _byte }, 0, 1);
			Thread.Sleep(nDlyTime);

			// Reopening with RTS high after the normal-mode command lets the module apply it
			// before the port moves to the new speed.
			SerialPort.Close();
			SerialPort.RtsEnable = true;
			SerialPort.Open();
			// val dur
			Thread.Sleep(nDlyTime);
			SerialPort.Close();
			SerialPort.BaudRate = nSpeed;

			// change settings

			SerialPort.DataBits = 8;
			SerialPort.Parity = System.IO.Ports.Parity.None;
			SerialPort.Handshake = System.IO.Ports.Handshake.None;

			SerialPort.Open();
		}

		/// <summary>
		/// Fonction de test permettant de tester une vitesse de transmission sur un port série donné.
		/// </summary>
		/// <param name="SerialPort">Port série.</param>
		/// <param name="BaudRate">Vitesse à tester.</param>
		/// <param name="nDlyTime">Délai.</param>
		/// <returns>Retourne un booléen indiquant si le test est concluant.</returns>
		bool _TestIR(SerialPort SerialPort, int BaudRate, ref int nDlyTime)
		{
			// Probes one speed: with RTS low, the ping byte 0x0F is sent and the speed counts as
			// supported only if the same byte comes back. A read timeout or any other read error
			// means unsupported.
			byte[] chReceiveByte = new byte[4];

			// close port
			SerialPort.Close();

			// apply port setting
			SerialPort.BaudRate = BaudRate;
			SerialPort.RtsEnable = false;

			// reopen port
			SerialPort.Open();

			// setup midware for irda module

			Thread.Sleep(nDlyTime);

			// Ping : for testign only

			int nRepeat;
			byte _byte = 0x0F;
			SerialPort.Write(new byte[] { _byte }, 0, 1);
			Thread.Sleep(nDlyTime);

			nRepeat = 0;
			chReceiveByte[0] = 0;
			chReceiveByte[1] = 0;
			chReceiveByte[2] = 0;
			chReceiveByte[3] = 0;
			try
			{
				if (SerialPort.Read(chReceiveByte, 0, 1) > 0 && chReceiveByte[0] == 0x0F)
				{
					nRepeat = 1;
				}
			}
			catch { }

			// reopen serial with default setting
			SerialPort.Close();
			// The port is left open with RTS high at the tested speed, whatever the result.
			SerialPort.RtsEnable = true;
			SerialPort.Open();

			Thread.Sleep(nDlyTime);

			// In case baudrate less than 9600 need longer waiting time
			nDlyTime = 100;

			return nRepeat > 0;
		}
		#endregion

		#region lecture magasin
		string _LectureMagasin(ContexteMetier ContexteMetier, string CodeMagasin)
		{
			// Lecture d'un magasin
			if (FormatString.IsNumeric(CodeMagasin))
			{
				string No_Magasin = "%nil%";
				ContexteMetier.SQLReader(string.Format("SELECT no_magasin FROM magasin WHERE code_magasin = '{0}'", CodeMagasin.Replace("'", "''")),
					delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
					{
						if (SqlDataResult.DataReader.Read())
							No_Magasin = SqlDataResult.DataReader.GetString(0);
					}
				);
				return No_Magasin;
			}
			return "%nil%";
		}

		#endregion
	}
}
