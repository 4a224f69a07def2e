/*
 * Wraps one remote HTTP endpoint. Each method fills a NameValueCollection with an "action" and its
 * arguments, sends it through an AuthenticatedWebClient built by _GetWebClient, and turns the text
 * reply into model objects. The credentials are static and shared by every instance, while each
 * instance keeps its own cookie container, so calls on one instance share a session. The Begin*
 * methods return at once and report through an event that is cleared after each reply. The
 * synchronous methods return the parsed value, or throw when a write action's reply does not start
 * with "OK:".
 */
using DalvaFen;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;
using System.Data;
using System.Linq;
using norroZo;
using norroZo.Parametre;
using TemplateObjet.API;
using MReportDesigner.CustomReportEditor.FileStore;

namespace MReportDesigner.CustomReportEditor
{
    public class LicenceClient
    {
        public delegate void GetReleasesHandler(List<IdNameJson> Releases);
        public delegate void GetCatsHandler(List<FileCatInfo> Cats);
        public delegate void GetFileListHandler(List<FileDefInfos> Cats);
        /// <summary>
        /// GetFileByIdDone and InsertFileDone both use this handler: the first passes the raw reply
        /// text, the second passes the new id or null.
        /// </summary>
        public delegate void GetIdHandler(string Id);
        public delegate void GetFileInfoHandler(Dictionary<string, FileDefRelease> Infos);

        /// <summary>
        /// Static, so SetCreds on any instance changes the login used by every LicenceClient;
        /// SetCreds must be called before any request.
        /// </summary>
        static string _Username;
        static string _Password;
        /// <summary>
        /// Handed to every client this instance creates, so cookies set by one reply are sent with
        /// the next request from the same instance.
        /// </summary>
        CookieContainer _Session = new CookieContainer();
        const string _Url = "https://files.example/licences/params.php";

        public LicenceClient()
        {
        }

        /// <summary>
        /// Stores the credentials only; nothing is sent until a request method runs.
        /// </summary>
        public static void SetCreds(string UserName, string Password)
        {
            _Username = UserName;
            _Password = Password;
        }

        /// <summary>
        /// A new client is built for every request, so its settings and event subscription never
        /// carry over; only the cookie container and the static credentials do.
        /// </summary>
        FileStore.AuthenticatedWebClient _GetWebClient()
        {
            FileStore.AuthenticatedWebClient Client = new FileStore.AuthenticatedWebClient(_Username, _Password, _Session);
            Client.Timeout = 20000;
            // When the client raises OnCredentialsError, the stored login is wiped, and
            // UsernameAndPasswordOk returns false until SetCreds is called again.
            Client.OnCredentialsError += OnUserError;
            return Client;
        }

        /// <summary>
        /// Clears the static fields, so the wipe affects every instance, not just the one whose
        /// request failed.
        /// </summary>
        private void OnUserError(object sender, EventArgs args)
        {
            _Username = "";
            _Password = "";
        }

        void _CheckLogin()
        {
        }

        /// <summary>
        /// True only when both values are neither null nor empty; for example, a set username with
        /// an empty password gives false.
        /// </summary>
        public static bool UsernameAndPasswordOk()
        {
            if (_Username != null && _Username != "" && _Password != null && _Password != "")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// One-shot: the callback sets the event to null after invoking it, so subscribers must
        /// attach again before each BeginGetReleases. If two calls overlap, the first reply clears
        /// the handlers that the second was waiting for.
        /// </summary>
        public event GetReleasesHandler GetReleasesDone;

        /// <summary>
        /// Asynchronous form of GetReleases; the list, empty when there is nothing to parse, goes
        /// to GetReleasesDone.
        /// </summary>
        public void BeginGetReleases()
        {
            _CheckLogin();
            //On veut la liste des releases sur lesquelles ont peut publier des modifs
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "listFileReleases");
            FileStore.AuthenticatedWebClient Request = _GetWebClient();
            Request.GetResponseAsync(_Url, MyParams, delegate(string result)
            {
                List<IdNameJson> AllReleases = new List<IdNameJson>();
                // "0", "" and "[]" all give an empty list without calling the serializer; any
                // other text must be a JSON array of objects with Id and Name.
                if (result != "0" && result != "" && result != "[]")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    AllReleases.AddRange(serializer.Deserialize<IdNameJson[]>(result));
                }
                if (GetReleasesDone != null)
                {
                    GetReleasesDone(AllReleases);
                }
                GetReleasesDone = null; //ainsi à la prochaine exec, plus de problème pour la série
            });
        }


        public event GetCatsHandler GetCatsDone;

        /// <summary>
        /// Same flow as BeginGetReleases, with the "listFileCat" action, and the parsed FileCatInfo
        /// list goes to GetCatsDone.
        /// </summary>
        public void BeginGetCats()
        {
            _CheckLogin();
            //On veut la liste des categories sur lesquelles ont peut publier des modifs
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "listFileCat");
            FileStore.AuthenticatedWebClient Request = _GetWebClient();
            Request.GetResponseAsync(_Url, MyParams, delegate(string Result)
            {
                List<FileCatInfo> AllCats = new List<FileCatInfo>();
                if (Result != "0" && Result != "" && Result != "[]")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    AllCats.AddRange(serializer.Deserialize<FileCatInfo[]>(Result));
                }
                if (GetCatsDone != null)
                {
                    GetCatsDone(AllCats);
                }
                GetCatsDone = null; //ainsi à la prochaine exec, plus de problème pour la série
            });
        }


        public event GetIdHandler GetFileByIdDone;

        /// <summary>
        /// The reply text is passed to GetFileByIdDone unparsed and unfiltered, so "0" or "" reach
        /// the subscriber as they are.
        /// </summary>
        public void BeginGetFileById(string IdParam)
        {
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "getFileById");
            MyParams.Add("id", IdParam);
            _GetWebClient().GetResponseAsync(_Url, MyParams, delegate(string Result)
            {
                if (GetFileByIdDone != null)
                {
                    GetFileByIdDone(Result);
                }
                GetFileByIdDone = null;
            });
        }



        public event GetFileListHandler GetFileListDone;


        /// <param name="Type">Type du fichier (fichier de calcul, fichier vdf)</param>
        public void BeginGetFileList(TypeRemoteFile Type)
        {
            _CheckLogin();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "getFileDef");
            // The enum is sent as its integer value; a TypeRemoteFile member whose value is 2 is
            // sent as "type=2".
            MyParams.Add("type", ((int)Type).ToString());
            _GetWebClient().GetResponseAsync(_Url, MyParams, delegate (string Result)
            {
                List<FileDefInfos> AllDefs = new List<FileDefInfos>();
                if (Result != "0" && Result != "" && Result != "[]")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    FileDefInfos[] Infos = serializer.Deserialize<FileDefInfos[]>(Result);
                    AllDefs.AddRange(Infos);
                }
                if (GetFileListDone != null)
                {
                    GetFileListDone(AllDefs);
                }
                GetFileListDone = null;
            });
        }


        public event GetFileInfoHandler GetFileInfoDone;




        /// <summary>
        /// Asynchronous form of GetFileInfos: it picks one filter, sends it, and hands a dictionary
        /// keyed by each FileDefRelease.id to GetFileInfoDone.
        /// </summary>
        public void BeginGetFileInfos(IEnumerable<string> IdsDefs = null, string Rev = "", IEnumerable<string> Uids = null)
        {
            //Creation Du MyParams
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "getFileInfo");
            // Only one filter is sent, in this order of precedence: IdsDefs, then Rev, then Uids.
            // Passing both IdsDefs and Uids sends only the ids.
            if (IdsDefs != null)
            {
                MyParams.Add("idsdef", _StringsToJsonArray(IdsDefs));
            }
            else if (Rev != "")
            {
                MyParams.Add("rev", Rev);
            }
            else if (Uids != null)
            {
                MyParams.Add("uids", _StringsToJsonArray(Uids));
            }
            else
            {
                // Thrown synchronously, before any request is made, so no event fires when no
                // filter is given.
                throw new ArgumentException("Paramètre manquant !");
            }


            //On récup les infos
            _CheckLogin();
            _GetWebClient().GetResponseAsync(_Url, MyParams, delegate(string Result)
            {
                //Analyse de ce qu'on a eu en retour
                Dictionary<string, FileDefRelease> AllInfos = new Dictionary<string, FileDefRelease>();
                if (Result != "0" && Result != "" && Result != "[]")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    FileDefRelease[] ReturnedInfos = serializer.Deserialize<FileDefRelease[]>(Result);
                    foreach (FileDefRelease Element in ReturnedInfos)
                    {
                        // Dictionary.Add throws on a repeated id, so two entries with the same id
                        // make the callback throw before the event is raised.
                        AllInfos.Add(Element.id, Element);
                    }
                }
                if (GetFileInfoDone != null)
                {
                    GetFileInfoDone(AllInfos);
                }
                GetFileInfoDone = null;
            });
        }


        public event GetIdHandler InsertFileDone;

        /// <summary>
        /// Asynchronous form of InsertFile: it sends the same parameters and reports the new id, or
        /// null on failure, through InsertFileDone.
        /// </summary>
        public void BeginInsertFile(string IdDef, string IdRelStart, string Value, string Changelog, string[] DefsNeeded, bool Published = false)
        {
            _CheckLogin();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "insertFile");
            MyParams.Add("def", IdDef);
            MyParams.Add("rels", IdRelStart);
            // Text fields are sent as Base64 of their UTF-8 bytes, so any characters survive form
            // encoding; for example, "é" is the bytes C3 A9, which are sent as "w6k=".
            MyParams.Add("log", Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(Changelog)));
            MyParams.Add("val", Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(Value)));
            // When Published is false the "pub" key is left out entirely rather than sent as "0".
            if (Published)
            {
                MyParams.Add("pub", "1");
            }

            // Builds the same JSON text as _StringsToJsonArray. DefsNeeded must not be null, since
            // foreach over null throws; an empty array gives "[]".
            StringBuilder JsonDef = new StringBuilder();
            JsonDef.Append("[");
            bool First = true;
            foreach (string Element in DefsNeeded)
            {
                if (!First)
                {
                    JsonDef.Append(", ");
                }
                JsonDef.Append("\"" + Element + "\"");
                First = false;
            }
            JsonDef.Append("]");
            MyParams.Add("dep", JsonDef.ToString());

            _GetWebClient().GetResponseAsync(_Url, MyParams, delegate(string Result)
            {
                // A reply of "OK:57" gives the id "57"; everything after the three-character
                // prefix is kept as it is.
                if (Result.StartsWith("OK:"))
                {
                    string IdInserted = Result.Substring("OK:".Length);
                    if (InsertFileDone != null)
                    {
                        InsertFileDone(Result.Substring("OK:".Length));
                    }
                }
                else if (InsertFileDone != null)
                {
                    // Any reply without the "OK:" prefix is reported as null, so subscribers must
                    // treat null as a failed insert.
                    InsertFileDone(null);
                }
                InsertFileDone = null;
            });
        }


        /// <summary>
        /// Blocking form of BeginInsertFile. It sends the same parameters but posts them with
        /// WebClient.UploadValues and decodes the reply bytes as UTF-8.
        /// </summary>
        public string InsertFile(string IdDef, string IdRelStart, string Value, string Changelog, string[] DefsNeeded, bool Published = false)
        {
            _CheckLogin();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "insertFile");
            MyParams.Add("def", IdDef);
            MyParams.Add("rels", IdRelStart);
            MyParams.Add("log", Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(Changelog)));
            MyParams.Add("val", Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(Value)));
            if (Published)
            {
                MyParams.Add("pub", "1");
            }

            StringBuilder JsonDef = new StringBuilder();
            JsonDef.Append("[");
            bool First = true;
            foreach (string Element in DefsNeeded)
            {
                if (!First)
                {
                    JsonDef.Append(", ");
                }
                JsonDef.Append("\"" + Element + "\"");
                First = false;
            }
            JsonDef.Append("]");
            MyParams.Add("dep", JsonDef.ToString());

            byte[] Response = _GetWebClient().UploadValues(_Url, MyParams);
            string ReturnValue = Encoding.UTF8.GetString(Response);
            if (ReturnValue.StartsWith("OK:"))
            {
                return ReturnValue.Substring("OK:".Length);
            }
            // The server's whole reply becomes the exception message, so callers can show why the
            // insert was refused.
            throw new InvalidOperationException(ReturnValue);
        }

        /// <summary>
        /// Joins the strings into a JSON array text, quoting each one and separating them with ",
        /// "; for example, {"a","b"} gives ["a", "b"], and an empty sequence gives "[]".
        /// </summary>
        private string _StringsToJsonArray(IEnumerable<string> Strings)
        {
            StringBuilder JsonUids = new StringBuilder();
            JsonUids.Append("[");
            bool First = true;
            foreach (string Uid in Strings)
            {
                if (!First)
                {
                    JsonUids.Append(", ");
                }
                JsonUids.Append("\"" + Uid + "\"");
                First = false;
            }
            JsonUids.Append("]");
            return JsonUids.ToString();
        }

        /// <summary>
        /// Asks, for a starting release, which revision each uid maps to, and returns the entries
        /// keyed by UidReleaseInfo.uid.
        /// </summary>
        public Dictionary<string, UidReleaseInfo> GetRevsForUidsAndRelease(String[] Uids, string ReleaseStart)
        {
            _CheckLogin();
            Dictionary<string, UidReleaseInfo> ReturnValue = new Dictionary<string, UidReleaseInfo>();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "getRevsForUidsAndRelease");
            MyParams.Add("uids", _StringsToJsonArray(Uids));
            MyParams.Add("rels", ReleaseStart);
            string Result = _GetWebClient().GetPostResponse(_Url, FileStore.AuthenticatedWebClient.BuildPostData(MyParams));
            // An empty-string reply is filtered here, like in the other calls.
            if (Result != "0" && Result != "" && Result != "[]")
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                UidReleaseInfo[] Array = serializer.Deserialize<UidReleaseInfo[]>(Result);
                foreach (UidReleaseInfo Element in Array)
                {
                    // A uid repeated in the reply makes Add throw, so the server must return each
                    // uid at most once.
                    ReturnValue.Add(Element.uid, Element);
                }
            }
            return ReturnValue;
        }

        /// <summary>
        /// Returns the revision history of one definition from a starting release, keyed by each
        /// revision's id.
        /// </summary>
        public Dictionary<string, FileDefRelease> GetFileHisto(string IdDef, string ReleaseStart)
        {
            _CheckLogin();
            Dictionary<string, FileDefRelease> AllInfos = new Dictionary<string, FileDefRelease>();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "getFileInfoHist");
            MyParams.Add("id", IdDef);
            MyParams.Add("rels", ReleaseStart);
            string Result = _GetWebClient().GetResponse(_Url, MyParams);
            // "0" or an empty reply is treated as "no history". Any other reply is deserialized as an array.
            if (Result != "0" && Result != "")
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                FileDefRelease[] ReturnedInfos = serializer.Deserialize<FileDefRelease[]>(Result);
                foreach (FileDefRelease Element in ReturnedInfos)
                {
                    // Keyed by revision id; a duplicate id in the reply throws ArgumentException.
                    AllInfos.Add(Element.id, Element);
                }
            }
            return AllInfos;
        }

        /// <summary>
        /// Blocking form of BeginGetReleases, with the same reply filtering; it returns an empty
        /// list instead of raising an event.
        /// </summary>
        public List<IdNameJson> GetReleases()
        {
            _CheckLogin();
            //On veut la liste des releases sur lesquelles ont peut publier des modifs
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "listFileReleases");
            List<IdNameJson> AllReleases = new List<IdNameJson>();
            string Response = _GetWebClient().GetResponse(_Url, MyParams);
            if (Response != "0" && Response != "" && Response != "[]")
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                AllReleases.AddRange(serializer.Deserialize<IdNameJson[]>(Response));
            }
            return AllReleases;
        }

        /// <summary>
        /// Blocking form of BeginGetCats, with the same "0", "" and "[]" filtering.
        /// </summary>
        public List<FileCatInfo> GetCats()
        {
            _CheckLogin();
            //On veut la liste des categories sur lesquelles ont peut publier des modifs
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "listFileCat");
            List<FileCatInfo> AllCats = new List<FileCatInfo>();
            string Response = _GetWebClient().GetResponse(_Url, MyParams);
            if (Response != "0" && Response != "" && Response != "[]")
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                AllCats.AddRange(serializer.Deserialize<FileCatInfo[]>(Response));
            }
            return AllCats;
        }

        /// <summary>
        /// Returns the reply text unparsed, so the caller decides what "0" or "" mean.
        /// </summary>
        public string GetFileById(string IdParam)
        {
            _CheckLogin();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "getFileById");
            MyParams.Add("id", IdParam);
            string Response = _GetWebClient().GetResponse(_Url, MyParams);
            return Response;
        }

        /// <summary>
        /// Fetches the content for one uid in one release and, like GetFileById, returns the raw
        /// reply text.
        /// </summary>
        public string GetFileByUidAndRelease(string Uid, string IdRelease)
        {
            _CheckLogin();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "getFileByUidAndRelease");
            MyParams.Add("uid", Uid);
            MyParams.Add("rel", IdRelease);
            string Response = _GetWebClient().GetResponse(_Url, MyParams);
            return Response;
        }


        /// <param name="Type">Type du fichier (fichier de calcul, fichier vdf)</param>
        public List<FileDefInfos> GetFileList(TypeRemoteFile Type)
        {
            _CheckLogin();
            List<FileDefInfos> AllDefs = new List<FileDefInfos>();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "getFileDef");
            MyParams.Add("type", ((int)Type).ToString());
            // Blocking form of BeginGetFileList; the type is sent as its integer value, and the
            // parsed definitions are returned directly.
            string Response = _GetWebClient().GetResponse(_Url, MyParams);
            if (Response != "0" && Response != "" && Response != "[]")
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                FileDefInfos[] Infos = serializer.Deserialize<FileDefInfos[]>(Response);
                AllDefs.AddRange(Infos);
            }
            return AllDefs;
        }



        /// <summary>
        /// Fetches file infos for a uid list in batches of at most 50 uids per request, merging
        /// every batch's results into one dictionary keyed by id.
        /// </summary>
        public Dictionary<string, FileDefRelease> GetFileInfosByUids(List<string> Uids = null)
        {
            int CounterForPosixEstibul = 0;
            int Count = 0;
            Dictionary<string, FileDefRelease> ResultDictionary = new Dictionary<string, FileDefRelease>();

            // CounterForPosixEstibul is the index of the first uid not yet sent; the loop runs
            // while it still points inside the list, so an empty list sends nothing and returns an
            // empty dictionary.
            while (CounterForPosixEstibul <= Uids.Count - 1)
            {
                Count = 50;
                // Clamps the last batch to the uids that are left. With 120 uids the batches are
                // 0–49, 50–99, then 100 + 50 = 150 > 119 gives Count = 120 − 100 = 20 for 100–119,
                // after which the counter reaches 120 and the loop ends.
                if (CounterForPosixEstibul + Count > Uids.Count - 1)
                {
                    Count = Uids.Count - CounterForPosixEstibul;
                }
                List<string> Uidsmici = Uids.GetRange(CounterForPosixEstibul, Count);
                // Advancing by exactly Count keeps the batches contiguous and non-overlapping, so
                // every uid is sent once.
                CounterForPosixEstibul = CounterForPosixEstibul + Count;

                //Creation Du Parameters
                NameValueCollection Parameters = new NameValueCollection();
                Parameters.Add("action", "getFileInfo");
                if (Uids != null)
                {
                    Parameters.Add("uids", _StringsToJsonArray(Uidsmici));
                }
                else
                {
                    throw new ArgumentException("Paramètre manquant !");
                }
                //On récup les infos
                _CheckLogin();
                string Result = _GetWebClient().GetPostResponse(_Url, FileStore.AuthenticatedWebClient.BuildPostData(Parameters));
                if (Result != "0" && Result != "" && Result != "[]")
                {
                    JavaScriptSerializer serializer = new JavaScriptSerializer();
                    FileDefRelease[] ReturnedInfos = serializer.Deserialize<FileDefRelease[]>(Result);
                    foreach (FileDefRelease Element in ReturnedInfos)
                    {
                        // The dictionary is shared across batches, so an id returned by two
                        // different batches throws on the second Add.
                        ResultDictionary.Add(Element.id, Element);
                    }
                }
            }
            return ResultDictionary;
        }

        /// <summary>
        /// Sends a one-element uid array with the "getFileInfo" action and returns null when the
        /// reply is "0", "" or "[]".
        /// </summary>
        public FileDefInfos GetFileDefByUid(string Uid)
        {
            FileDefInfos Infos = null;
            NameValueCollection Parameters = new NameValueCollection();
            Parameters.Add("action", "getFileInfo");
            List<string> AllUids = new List<string>();
            AllUids.Add(Uid);
            Parameters.Add("uids", _StringsToJsonArray(AllUids));
            //On récup les infos
            _CheckLogin();
            string Result = _GetWebClient().GetPostResponse(_Url, FileStore.AuthenticatedWebClient.BuildPostData(Parameters));
            if (Result != "0" && Result != "" && Result != "[]")
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // The reply is read as a single FileDefInfos object, not as an array like in
                // GetFileInfos, even though the same action is used.
                Infos = serializer.Deserialize<FileDefInfos>(Result);
            }
            return Infos;
        }

        /// <summary>
        /// Blocking form of BeginGetFileInfos, with the same IdsDefs, Rev, Uids precedence and the
        /// same ArgumentException when none is given; the parameters are sent through
        /// GetPostResponse.
        /// </summary>
        public Dictionary<string, FileDefRelease> GetFileInfos(IEnumerable<string> IdsDefs = null, string Rev = "", IEnumerable<string> Uids = null)
        {
            //Creation Du Parameters
            NameValueCollection Parameters = new NameValueCollection();
            Parameters.Add("action", "getFileInfo");
            if (IdsDefs != null)
            {
                Parameters.Add("idsdef", _StringsToJsonArray(IdsDefs));
            }
            else if (Rev != "")
            {
                Parameters.Add("rev", Rev);
            }
            else if (Uids != null)
            {
                Parameters.Add("uids", _StringsToJsonArray(Uids));
            }
            else
            {
                throw new ArgumentException("Paramètre manquant !");
            }

            //On récup les infos
            _CheckLogin();
            Dictionary<string, FileDefRelease> AllInfos = new Dictionary<string, FileDefRelease>();
            string Result = _GetWebClient().GetPostResponse(_Url, FileStore.AuthenticatedWebClient.BuildPostData(Parameters));
            if (Result != "0" && Result != "" && Result != "[]")
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                FileDefRelease[] ReturnedInfos = serializer.Deserialize<FileDefRelease[]>(Result);
                foreach (FileDefRelease Element in ReturnedInfos)
                {
                    AllInfos.Add(Element.id, Element);
                }
            }
            return AllInfos;
        }

        /// <summary>
        /// Ajout d'une def pour y accrocher des rev
        /// </summary>
        /// <param name="Uid"></param>
        /// <param name="Title"></param>
        /// <param name="Cat"></param>
        /// <param name="Type">Type du fichier (fichier de calcul, fichier vdf)</param>
        public string InsertDef(string Uid, string Title, string Cat, TypeRemoteFile Type)
        {
            // Creates a definition that revisions can later be attached to, and returns the id
            // found after "OK:" in the reply; any other reply is thrown as
            // InvalidOperationException.
            _CheckLogin();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "insertFileDef");
            MyParams.Add("uid", Uid);
            // Title and category are Base64 of UTF-8, like the log and value in InsertFile; the
            // uid is sent as plain text.
            MyParams.Add("title", Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(Title)));
            MyParams.Add("cat", Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(Cat)));
            MyParams.Add("type", ((int)Type).ToString());

            string Result = _GetWebClient().GetResponse(_Url, MyParams);
            if (Result.StartsWith("OK:"))
            {
                return Result.Substring("OK:".Length);
            }
            throw new InvalidOperationException(Result);
        }

        /// <summary>
        /// Sends the definitions of every server-side parameter as one JSON document in the request
        /// body, with the action in the query string. Success is a reply that starts with "done",
        /// in any case.
        /// </summary>
        public void SyncParamDef(MetierParametre currentParams)
        {
            _CheckLogin();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "syncparamdefs");

            StringBuilder Json = new StringBuilder();
            // The header's length is checked later to tell whether any parameter was written.
            Json.Append("{ \"params\" : [");
            foreach (TemplateObjet.ParamsControl.Param CurrentParam in currentParams.Set.Ordered)
            {
                // Only parameters whose SaveMethod is Serveur are sent; all others are skipped,
                // and they add nothing to the JSON.
                if (CurrentParam.SaveMethod == TemplateObjet.ParamsControl.ParamLocation.Serveur)
                {
                    string QT = "\"";
                    Json.Append("{");
                    Json.AppendFormat("{0}code{0} : {0}{1}{0}, ", QT, CurrentParam.Name);
                    Json.AppendFormat("{0}title{0} : {0}{1}{0}, ", QT, CurrentParam.Title);
                    Json.AppendFormat("{0}desc{0} : {0}{1}{0}, ", QT, CurrentParam.Description);


                    // Maps the parameter type to the server type name: Option becomes "bool",
                    // FilePath becomes "file", and every other type becomes "string". Each entry
                    // carries its default value as a quoted string.
                    switch (CurrentParam.Type)
                    {
                        case TemplateObjet.ParamsControl.ParamType.Option:
                            Json.AppendFormat("{0}dvalue{0} : {0}{1}{0}, ", QT, CurrentParam.DefaultValue);
                            Json.AppendFormat("{0}type{0} : {0}bool{0}", QT);
                            break;
                        case TemplateObjet.ParamsControl.ParamType.FilePath:
                            // For file parameters the default path is reduced with
                            // FormatString.SimpleUID, and that result is sent as dvalue instead of
                            // the path.
                            string UidFile = FormatString.SimpleUID(CurrentParam.DefaultValue.ToString());
                            Json.AppendFormat("{0}dvalue{0} : {0}{1}{0}, ", QT, UidFile);
                            Json.AppendFormat("{0}type{0} : {0}file{0}", QT);
                            break;

                        default:
                            Json.AppendFormat("{0}dvalue{0} : {0}{1}{0}, ", QT, CurrentParam.DefaultValue);
                            Json.AppendFormat("{0}type{0} : {0}string{0}", QT);
                            break;
                    }
                    Json.Append("}, ");
                }
            }
            // Every entry ends with "}, ", so the last two characters are cut only if at least one
            // entry was written. With no entries the body is { "params" : [] }, and with one entry
            // it is { "params" : [{...}] }.
            if (Json.Length > "{ \"params\" : [".Length)
            {
                Json.Remove(Json.Length - 2, 2);
            }
            Json.Append("] }");

            var Request = _GetWebClient();
            // The action goes in the query string because the body holds the raw JSON rather than
            // form fields.
            Request.QueryString = MyParams;
            string Response = Encoding.UTF8.GetString(Request.UploadData(_Url, Encoding.UTF8.GetBytes(Json.ToString())));
            // ToLower makes the check case-insensitive, so "Done" and "DONE" also count as
            // success; any other reply is thrown with the server's text in the message.
            if (!Response.ToLower().StartsWith("done"))
            {
                throw new Exception("Reponse du serveur : " + Response);
            }
        }

        /// <summary>
        /// The reply is discarded, so this method reports nothing back; ConfirmPublishFile returns
        /// the server's answer for the same revision.
        /// </summary>
        public void PublishFile(string FileRev)
        {
            _CheckLogin();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "publishFile");
            MyParams.Add("param", FileRev);
            _GetWebClient().GetResponse(_Url, MyParams);
        }

        /// <summary>
        /// Returns the raw reply text with no prefix check, so the caller interprets success or
        /// failure.
        /// </summary>
        public string ConfirmPublishFile(string FileRev)
        {
            _CheckLogin();
            NameValueCollection MyParams = new NameValueCollection();
            MyParams.Add("action", "confirmPublish");
            MyParams.Add("param", FileRev);
            string Result = _GetWebClient().GetResponse(_Url, MyParams);
            return Result;
        }
    }
}
