/*
 * Manages one photo sequence record and the on-disk photo cache that serves its images. Static
 * helpers map a photo number to a per-digit folder tree. GetPhotoFileAsync finds a file by
 * checking that cache, resizing a local full-size original, extracting base64 data from the photo
 * table, or downloading from the files API, and one static semaphore serializes these cache fills.
 * An instance wraps one sequencephoto row whose listesequencephoto rows each own a photo row; add
 * and delete methods edit those rows and invalidate a cached count. Load events track progress and
 * inject images, while save events renumber rows and queue replication instructions.
 */
using System;
using System.Collections.Generic;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using LoadResources;
using RepGestionSQL;
using logger;
using RepClient.Metier;
using System.Drawing;
using RepMetier;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using System.Drawing.Imaging;
using System.Threading;
using System.Threading.Tasks;
using System.Net;
using TemplateObjet.API;
using RepClient.Api;
using Constantes = DalvaFen.Constantes;

namespace norroZo.Utilitaire
{
    /// <summary>
    /// Instance state hangs off _SequencePhoto, which only NewClass assigns, so NewClass must have
    /// run before any instance method that reads the sequence rows.
    /// </summary>
    public class MetierSequencePhoto : CMetier
    {
        /// <summary>
        /// The same alias names the table in the conditions built by LoadFromSequencePhoto and
        /// Load, and picks the condition in EvAvantLoad through ReturnCondition, so these must
        /// agree.
        /// </summary>
        private const string AliasSequencePhoto = "sequencephoto";

        private TClassTable _SequencePhoto;

        private bool _OnePictureOnly;
        private TemplateObjet.ParamsControl.IParamsValues _ParamsValues;
        /// <summary>
        /// Zero means no per-instance limit, and GetPhotoMaxSize then falls back to the user's
        /// diaporama insert setting.
        /// </summary>
        private int _PhotosSizeMax = 0;
        /// <summary>
        /// _NbPhoto and _CptPhoto drive _PercentageLoad during a load: the counter grows once per
        /// photo row read, and the total comes from a COUNT query with a floor of 1.
        /// </summary>
        private int _PercentageLoad;
        private int _NbPhoto;
        private int _CptPhoto;
        /// <summary>
        /// -1 marks the cached count as stale; every method that adds, deletes, loads or saves rows
        /// resets it so CountPhoto recomputes.
        /// </summary>
        private int _CacheCountPhoto = -1;
        /// <summary>
        /// Set in EvAvantSauvegarde when any row's index changed or any row is marked for deletion;
        /// it decides whether the save rewrites the whole block of list rows.
        /// </summary>
        private bool _ModifOrdre;
        /// <summary>
        /// Size requested when images are fetched for display; it starts from the
        /// ParamsDiversLocalPhotoSize setting.
        /// </summary>
        private PhotoSize _PhotoSize;

        /// <summary>
        /// Maps a size code to square pixel bounds; Full and any value not listed get 8192 x 8192.
        /// </summary>
        public static Size GetSizeFromType(PhotoSize type)
        {
            switch (type)
            {
                case PhotoSize.n64: return new Size(64, 64);
                case PhotoSize.n128: return new Size(128, 128);
                case PhotoSize.n256: return new Size(256, 256);
                case PhotoSize.n512: return new Size(512, 512);
                case PhotoSize.n1024: return new Size(1024, 1024);
                default: return new Size(8192, 8192);
            }
        }
        /// <summary>
        /// Full-size files live under medias/photos and resized ones under
        /// web-cache/medias/photos/&lt;W&gt;x&lt;H&gt;, followed by one subfolder per decimal digit
        /// of the number. For example photo 1234 at n128 resolves to
        /// ZonePath/web-cache/medias/photos/128x128/1/2/3/4, so each leaf folder holds only that
        /// photo's files.
        /// </summary>
        public static string GetPhotoPathFor(ReplicationDaemon system, long noPhoto, PhotoSize type)
        {
            var resolution = GetSizeFromType(type);
            var path = type == PhotoSize.Full
                ? System.IO.Path.Combine(system.Config.ZonePath, "medias", "photos")
                : System.IO.Path.Combine(system.Config.ZonePath, "web-cache", "medias", "photos", resolution.Width + "x" + resolution.Height);

            foreach (var ch in noPhoto.ToString())
            {
                path = System.IO.Path.Combine(path, ch.ToString());
            }

            return path;
        }

        /// <summary>
        /// Returns the first file named '&lt;noPhoto&gt;.&lt;any extension&gt;' in the photo's
        /// folder for that size, or null when the folder or a matching file is missing; the
        /// extension is not checked, so .png and .jpg are found alike.
        /// </summary>
        public static string CheckPhotoFileExists(ReplicationDaemon system, long noPhoto, PhotoSize type)
        {
            var path = GetPhotoPathFor(system, noPhoto, type);
            if (Directory.Exists(path))
            {
                foreach (var file in Directory.EnumerateFiles(path, noPhoto + ".*"))
                    return System.IO.Path.Combine(path, file);
            }
            return null;
        }

        /// <summary>
        /// Removes every cached file of the photo across all sizes, Full included, so a newly
        /// written original never sits beside thumbnails built from an older one; the folders stay
        /// in place.
        /// </summary>
        public static void DeletePhotoFiles(ReplicationDaemon system, long noPhoto)
        {
            foreach (PhotoSize size in Enum.GetValues(typeof(PhotoSize)))
            {
                var path = GetPhotoPathFor(system, noPhoto, size);
                if (Directory.Exists(path))
                {
                    foreach (var file in Directory.EnumerateFiles(path, noPhoto + ".*"))
                    {
                        var filename = System.IO.Path.Combine(path, file);
                        if (File.Exists(filename))
                        {
                            File.Delete(filename);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Serializes cache fills in SavePhotoFileFromStream, RetrieveFromDb, RetrieveFromDbAsync
        /// and the fetch phase of GetPhotoFileAsync. With a count of 1 it is not re-entrant, so
        /// code that already holds it calls _RetrieveFromDbAsync instead of the public wrappers.
        /// </summary>
        private static readonly SemaphoreSlim _FetchPhotoMutex = new SemaphoreSlim(1);

        private static void AssureDirectoryExists(string path)
        {
            if (!System.IO.Directory.Exists(path))
                System.IO.Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Copies into a separate MemoryStream before decoding because Image.FromStream needs its
        /// stream kept open for the image's lifetime, while the using block disposes the source.
        /// That memory stream stays undisposed so the returned image keeps working. Returns null
        /// when no stream was found.
        /// </summary>
        public static Image GetPhotoImage(ContexteMetier ctx, long noPhoto, PhotoSize photoSize = PhotoSize.Full)
        {
            using (var stream = GetPhotoStream(ctx, Convert.ToInt64(noPhoto), photoSize))
            {
                if (stream == null)
                    return null;
                var memory = new MemoryStream();
                stream.CopyTo(memory);
                memory.Seek(0, SeekOrigin.Begin);
                return Image.FromStream(memory);
            }
        }

        /// <summary>
        /// Convert.ToInt64 throws on a non-numeric string.
        /// </summary>
        public static Image GetPhotoImage(ContexteMetier ctx, string noPhoto, PhotoSize photoSize = PhotoSize.Full)
        {
            return GetPhotoImage(ctx, Convert.ToInt64(noPhoto), photoSize);
        }
        /// <summary>
        /// Convert.ToInt64 throws OverflowException for values above long.MaxValue.
        /// </summary>
        public static Stream GetPhotoStream(ContexteMetier ctx, ulong noPhoto, PhotoSize photoSize = PhotoSize.Full)
        {
            return GetPhotoStream(ctx, Convert.ToInt64(noPhoto), photoSize);
        }
        public static Stream GetPhotoStream(ContexteMetier ctx, string noPhoto, PhotoSize photoSize = PhotoSize.Full)
        {
            return GetPhotoStream(ctx, Convert.ToInt64(noPhoto), photoSize);
        }
        /// <summary>
        /// On a replication context the photo comes from the local cache via GetPhotoFile, which
        /// may fill the cache first, and a null or empty name yields null. Other contexts ask the
        /// files API for the requested size with a Timeout of 20000, buffering the whole body in
        /// memory, and an empty body also yields null. The caller owns and disposes the returned
        /// stream.
        /// </summary>
        public static Stream GetPhotoStream(ContexteMetier ctx, long noPhoto, PhotoSize photoSize = PhotoSize.Full)
        {
            if (ctx is ContexteReplicateur rctx)
            {
                var filename = GetPhotoFile(rctx, noPhoto, photoSize);
                if (filename != null && filename != "")
                    return File.Open(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            else
            {
                var photoStream = new MemoryStream();
                var apiFilesCallArgs = new RestJsonApiArgs
                {
                    Timeout = 20000,
                }; 
                ctx.APIs.GetApi<ClientFiles>().MediaGetPhoto(a => a.ResponseStream.CopyTo(photoStream), noPhoto, photoSize, default, apiFilesCallArgs);
                if (photoStream.Length > 0)
                {
                    // Rewinds so the caller reads from the first byte; without it the stream would
                    // look empty.
                    photoStream.Seek(0, SeekOrigin.Begin);
                    return photoStream;
                }
            }
            return null;
        }
        /// <summary>
        /// Deletes every cached size of the photo first, outside the mutex, then creates the folder
        /// and copies the bytes while holding it. The caller keeps ownership of src, which is read
        /// from its current position.
        /// </summary>
        public static async Task SavePhotoFileFromStream(ReplicationDaemon system, long noPhoto, Stream src, string fileExtension, PhotoSize photoSize = PhotoSize.Full)
        {
            var imgName = System.IO.Path.Combine(GetPhotoPathFor(system, noPhoto, photoSize), noPhoto + fileExtension);
            DeletePhotoFiles(system, noPhoto);
            // A blocking Wait inside an async method holds the calling thread until the semaphore
            // is free.
            _FetchPhotoMutex.Wait();
            try
            {
                AssureDirectoryExists(System.IO.Path.GetDirectoryName(imgName));
                using (var dst = System.IO.File.OpenWrite(imgName))
                    await src.CopyToAsync(dst).ConfigureAwait(false);
            }
            finally
            {
                _FetchPhotoMutex.Release();
            }
        }

        internal static readonly Semaphore _DownloadPhotoFromParentSync = new Semaphore(2, 2);
        /// <summary>
        /// Blocks the calling thread until GetPhotoFileAsync finishes, returning its path, null or
        /// empty string.
        /// </summary>
        public static string GetPhotoFile(ContexteReplicateur ctx, long noPhoto, PhotoSize? photoSize = null)
        {
            return GetPhotoFileAsync(ctx, noPhoto, photoSize).ConfigureAwait(false).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Blocking counterpart of RetrieveFromDbAsync: it takes the fetch mutex, then runs the
        /// extraction to completion on this thread.
        /// </summary>
        public static string RetrieveFromDb(ContexteReplicateur ctx, long noPhoto)
        {
            _FetchPhotoMutex.Wait();
            try
            {
                return _RetrieveFromDbAsync(ctx, noPhoto).ConfigureAwait(false).GetAwaiter().GetResult();
            }
            finally
            {
                _FetchPhotoMutex.Release();
            }
        }
        /// <summary>
        /// Takes the fetch mutex asynchronously so no other extraction or cache fill runs at the
        /// same time.
        /// </summary>
        public static async Task<string> RetrieveFromDbAsync(ContexteReplicateur ctx, long noPhoto)
        {
            await _FetchPhotoMutex.WaitAsync().ConfigureAwait(false);
            try
            {
                return await _RetrieveFromDbAsync(ctx, noPhoto).ConfigureAwait(false);
            }
            finally
            {
                _FetchPhotoMutex.Release();
            }
        }
        /// <summary>
        /// Returns null when the data column is null or empty. Otherwise it deletes every cached
        /// size, writes the decoded bytes unchanged as the Full file and returns that path. Callers
        /// must already hold _FetchPhotoMutex. The bytes are decoded as an image only to learn the
        /// file extension.
        /// </summary>
        private static async Task<string> _RetrieveFromDbAsync(ContexteReplicateur ctx, long noPhoto)
        {
            var data64 = (await ctx.SqlListAsync<string>("SELECT data FROM photo WHERE no_photo = {0}", noPhoto).ConfigureAwait(false)).FirstOrDefault();
            if (data64 == null || data64 == "")
                return null;

            DeletePhotoFiles(ctx.Daemon, noPhoto);

            var localPath = GetPhotoPathFor(ctx.Daemon, noPhoto, PhotoSize.Full);
            if (!System.IO.Directory.Exists(localPath))
                System.IO.Directory.CreateDirectory(localPath);

            // FormatException from invalid base64, and exceptions from bytes GDI+ cannot read,
            // propagate to the caller.
            var bytes = Convert.FromBase64String(data64);

            string imgOriginal;
            using (var image = System.Drawing.Image.FromStream(new MemoryStream(bytes)))
            {
                var extension = ".jpg";
                // Picks the encoder whose format matches the decoded image and splits its
                // extension list. For JPEG a list such as '*.JPG;*.JPEG;*.JPE;*.JFIF' gives
                // '*.JPG'; Substring(1) drops the star and ToLower gives '.jpg'. The break keeps
                // only the first entry, and '.jpg' stays if the list is empty.
                var extensions = ImageCodecInfo.GetImageEncoders()
                    .FirstOrDefault(x => x.FormatID == image.RawFormat.Guid).FilenameExtension.Split(';');
                foreach (var ext in extensions)
                {
                    extension = ext.Substring(1).ToLower();
                    break;
                }
                imgOriginal = System.IO.Path.Combine(localPath, noPhoto + extension);
                AssureDirectoryExists(System.IO.Path.GetDirectoryName(imgOriginal));
                using (var photoFile = System.IO.File.Create(imgOriginal))
                {
                    // Writes the original bytes rather than re-encoding the image, so the file
                    // matches the database copy byte for byte.
                    await photoFile.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
                }
            }

            // on efface l'image récupérée depuis la base de données, pour ne pas qu'elle reste en cache dans le cache principal (pour ne pas écraser trop d'objets importants)
            await ctx.SqlExecuteAsync("UPDATE photo SET data = '' WHERE no_photo = {0}", noPhoto);

            // The path points at the Full-size file, whatever size the caller wanted.
            return imgOriginal;
        }

        /// <summary>
        /// Returns a path on success, null when no photo row exists, and an empty string when no
        /// file could be produced (daemon disconnected, resize failure, empty download or logged
        /// API error). A 404 from the files API becomes an Exception with a French message that
        /// escapes the method after the mutex is released.
        /// </summary>
        public static async Task<string> GetPhotoFileAsync(ContexteReplicateur ctx, long noPhoto, PhotoSize? photoSize = null)
        {
            // A null size falls back to the user's integer ParamsDiversLocalPhotoSize setting,
            // cast to the enum.
            var resolvedPhotoSize = photoSize ?? (PhotoSize)ctx.UserParams.GetInt32("ParamsDiversLocalPhotoSize");
            var photoPath = GetPhotoPathFor(ctx.Daemon, noPhoto, resolvedPhotoSize);

            // pas besoin de wait ni lock, c'est une fonction synchrone
            var filename = CheckPhotoFileExists(ctx.Daemon, noPhoto, resolvedPhotoSize);
            // A hit here skips both the database query and the mutex.
            if (filename != null)
                return filename;

            // diable = pas de photos
            if ((await ctx.SqlListAsync<long>("SELECT no_photo FROM photo WHERE no_photo = {0}", noPhoto).ConfigureAwait(false)).Count == 0)
                return null;

            // on passe en mode fetch
            await _FetchPhotoMutex.WaitAsync().ConfigureAwait(false);
            // Second check under the mutex: another caller may have filled the cache while this
            // one waited, and checking again avoids building or downloading the file twice.
            try
            {
                filename = CheckPhotoFileExists(ctx.Daemon, noPhoto, resolvedPhotoSize);
                if (filename != null)
                    return filename;

                // This tests resolvedPhotoSize, so a null parameter whose user setting resolves to
                // Full skips this branch.
                if (resolvedPhotoSize != PhotoSize.Full)
                {
                    // A thumbnail from a local original needs no database or network access; on
                    // failure the warning is logged and the method moves on to the next source.
                    var original = CheckPhotoFileExists(ctx.Daemon, noPhoto, PhotoSize.Full);
                    if (original != null)
                    {
                        // on retaille à ce moment là.
                        try
                        {
                            if (!Directory.Exists(photoPath))
                            {
                                Directory.CreateDirectory(photoPath);
                            }
                            filename = System.IO.Path.Combine(photoPath, noPhoto + System.IO.Path.GetExtension(original));
                            // The thumbnail keeps the original file's extension and stops on the
                            // replication progress cancellation token.
                            await EmbeddedHttpServer.Core.HttpResource.BuildThumbnailAsync(original, filename, GetSizeFromType(resolvedPhotoSize), ctx.ProgressTraitment.CancellationToken, 30).ConfigureAwait(false);
                            return filename;
                        }
                        catch (Exception ex)
                        {
                            ctx.Logs.Warning(ex, "impossible de retailler la photo n°{0} à partir de l'originale", noPhoto);
                        }
                    }
                }

                // When IsTLR is true the source is the photo table's data column; otherwise the
                // file is downloaded. Extraction clears that column, so it succeeds once per
                // photo, and later calls rely on the Full file it wrote.
                if (ctx.IsTLR)
                {
                    var originalDb = await _RetrieveFromDbAsync(ctx, noPhoto).ConfigureAwait(false);
                    if (originalDb != null)
                    {
                        // The fresh original is resized for a smaller size. A resize failure is
                        // logged and ends in the final empty-string return, leaving the original
                        // file in place.
                        if (resolvedPhotoSize != PhotoSize.Full)
                        {
                            try
                            {
                                if (!Directory.Exists(photoPath))
                                {
                                    Directory.CreateDirectory(photoPath);
                                }
                                filename = System.IO.Path.Combine(photoPath, noPhoto + System.IO.Path.GetExtension(originalDb));
                                await EmbeddedHttpServer.Core.HttpResource.BuildThumbnailAsync(originalDb, filename, GetSizeFromType(resolvedPhotoSize), ctx.ProgressTraitment.CancellationToken, 30).ConfigureAwait(false);
                                return filename;
                            }
                            catch (Exception ex)
                            {
                                ctx.Logs.Warning(ex, "impossible de retailler la photo n°{0} à partir de l'originale", noPhoto);
                            }
                        }
                        else
                            return originalDb;
                    }
                }
                else
                {
                    // Without a connection the method returns an empty string at once instead of
                    // trying the download.
                    if (!ctx.RepEnvironment.Daemon.Connected)
                        return "";

                    try
                    {
                        // WantXferInfo makes transfer details available afterwards;
                        // XferInfo.ContentType is read below to choose the file extension.
                        var apiFilesCallArgs = new RestJsonApiArgs().WantXferInfo();

                        using (var photoStream = new MemoryStream())
                        {
                            try
                            {
                                // The photo is requested directly at the resolved size, so no
                                // local resize follows in this branch.
                                await ctx.APIs.GetApi<ClientFiles>().MediaGetPhotoAsync(async a =>
                                {
                                    await a.ResponseStream.CopyToAsync(photoStream).ConfigureAwait(false);
                                }, noPhoto, resolvedPhotoSize, default, apiFilesCallArgs).ConfigureAwait(false);
                            }
                            catch (WebException ex)
                            {
                                // Only a 404 is converted; other web errors are rethrown
                                // unchanged, and the ApiException handler below catches neither.
                                if (ex.Response is HttpWebResponse httpWebResponse && httpWebResponse.StatusCode == HttpStatusCode.NotFound)
                                    throw new Exception("la photo est introuvable !");
                                throw;
                            }

                            // An empty body writes nothing and ends in the empty-string return.
                            if (photoStream.Length > 0)
                            {
                                photoStream.Seek(0, SeekOrigin.Begin);
                                // The body is written under the resolved size's folder, named from
                                // the photo number plus an extension taken from the response
                                // content type. CheckPhotoFileExists then finds it next time,
                                // whatever the extension.
                                filename = Path.Combine(photoPath, noPhoto + "." + EmbeddedHttpServer.Core.HttpResource.GetExtensionFromContentType(apiFilesCallArgs.XferInfo.ContentType));
                                AssureDirectoryExists(Path.GetDirectoryName(filename));
                                using (var localFile = File.Create(filename))
                                {
                                    await photoStream.CopyToAsync(localFile).ConfigureAwait(false);
                                }
                                return filename; // we're done.
                            }
                        }
                    }
                    catch (ApiException ex)
                    {
                        // API failures are only logged, and the method then returns an empty
                        // string.
                        ctx.Logs.Warning(ex, "impossible de télécharger la photo n°{0} depuis le service superviseur", noPhoto);
                    }
                }
            }
            finally
            {
                _FetchPhotoMutex.Release();
            }
            return "";
        }

        public PhotoSize PhotoSize => _PhotoSize;
        /// <summary>
        /// Stores the size for later image fetches; the displayed photos are reloaded at once only
        /// when _PhotoLoaded is true.
        /// </summary>
        public void ChangePhotoSize(ContexteMetier ctx, PhotoSize photoSize)
        {
            _PhotoSize = photoSize;
            if (_PhotoLoaded)
                _ReloadPhotos(ctx);
        }

        private bool _PhotoLoaded = false;
        /// <summary>
        /// Fetches each displayed photo at _PhotoSize through GetPhotoImage and injects it into its
        /// TPhoto, so the Image property serves that picture instead of decoding the data column.
        /// Rows with no photo number or number 0 keep their current image. An exception for one
        /// photo is swallowed so the rest still load.
        /// </summary>
        private void _ReloadPhotos(ContexteMetier ctx)
        {
            foreach (TClassTable ClassTable in ((TClassTable)_SequencePhoto.GetTables("listesequencephoto")).A_Afficher)
            {
                var photo = ClassTable.GetTable("photo") as TPhoto;
                if (photo != null && photo["no_photo"] != null)
                {
                    var noPhoto = Convert.ToInt64(photo["no_photo"]);
                    if (noPhoto != 0)
                    {
                        try
                        {
                            var img = GetPhotoImage(ctx, noPhoto, _PhotoSize);
                            if (img != null)
                                photo.InjectImage(img);
                        }
                        catch
                        { }
                    }
                }
            }
        }
        /// <summary>
        /// When true, the image and byte AddPhoto overloads overwrite the last displayed row
        /// instead of appending one.
        /// </summary>
        public bool OnePictureOnly
        {
            get { return _OnePictureOnly; }
            set { _OnePictureOnly = value; }
        }
        /// <summary>
        /// Integer percent of photo rows read during the current load; see EvAvantLoad.
        /// </summary>
        public int PercentageLoad
        {
            get { return _PercentageLoad; }
        }
        public int PhotosSizeMax
        {
            get { return _PhotosSizeMax; }
            set { _PhotosSizeMax = value; }
        }

        /// <summary>
        /// Configures replication settings and wires the load and save events; those handlers read
        /// _SequencePhoto, which NewClass creates.
        /// </summary>
        public MetierSequencePhoto(TemplateObjet.ParamsControl.IParamsValues ParamsValues)
        {
            TransactionClient = true;
            RepPriorities = Constantes.RepPriorities.Normal;
            TailleBlockInstructions = 1;
            _ParamsValues = ParamsValues;
            // The stored integer is cast straight to PhotoSize, so it must match an enum value.
            _PhotoSize = (PhotoSize)ParamsValues.GetInt32("ParamsDiversLocalPhotoSize");

            // Before each load the counters reset; _NbPhoto starts at 1 so the progress division
            // stays valid even when the count query is skipped.
            EvAvantLoad += (sender, e) =>
            {
                _CacheCountPhoto = -1;
                _PercentageLoad = 0;
                _NbPhoto = 1;
                _CptPhoto = 0;

                // The count reuses the sequence's load condition on listesequencephoto aliased as
                // l by rewriting the 'sequencephoto.' prefix. For example
                // 'sequencephoto.no_sequencephoto = 5' becomes 'l.no_sequencephoto = 5'. An empty
                // condition skips the query.
                var Jointure = e.ReturnCondition(AliasSequencePhoto);
                if (Jointure != "")
                {
                    SQLDirectReader SelectCount = new SQLDirectReader(e.ContexteMetier.Pool, string.Format("SELECT COUNT(no_photo) FROM listesequencephoto AS l WHERE {0}", Jointure.Replace("sequencephoto.", "l.")));
                    SelectCount.DatasTraitment += (SQLDirectReader Reader, SQLReaderResult SqlDataResult) =>
                    {
                        if (SqlDataResult.DataReader.Read())
                            _NbPhoto = SqlDataResult.DataReader.GetInt32(0);
                    };
                    SelectCount.Execute(e.ContexteMetier.ProgressTraitment);
                }
                // A sequence with no photos counts 0; forcing 1 avoids a division by zero below.
                if (_NbPhoto == 0)
                    _NbPhoto = 1;

                // Each photo row read raises this event through TPhoto's EvImplementation. For
                // example the 3rd of 12 rows gives 3 * 100 / 12 = 25 percent with integer
                // division.
                e.ContexteDeLecture.EvContexteDeLecture += (object sender2, EventArgs e2) =>
                {
                    _CptPhoto++;
                    _PercentageLoad = (_CptPhoto * 100) / _NbPhoto;
                };
            };

            // After load the count cache is invalidated and images are fetched at the current
            // _PhotoSize.
            EvApresLoad += (sender, e) =>
            {
                _CacheCountPhoto = -1;
                _ReloadPhotos(e.ContexteMetier);
            };

            // Kept rows get consecutive index values 0, 1, 2 in their current collection order,
            // the order LoadFromSequencePhoto reads back. Any changed index or any row marked for
            // deletion sets _ModifOrdre. ordre ends as the number of kept rows, which the check
            // below tests.
            EvAvantSauvegarde += (sender, e) =>
            {
                int ordre = 0;
                foreach (TClassTable ClassTable in (TClassTable)_SequencePhoto.GetTables("listesequencephoto"))
                {
                    if (!ClassTable.A_Supprimer)
                    {
                        // Example: with rows A, B (marked for deletion) and C, the indexes become
                        // A = 0 and C = 1, and B alone is enough to set _ModifOrdre.
                        ClassTable["index"] = ordre++;
                        if (ClassTable.GetIsModifDonnee("index"))
                            _ModifOrdre = true;
                    }
                    else
                        _ModifOrdre = true;
                }

                // si il n'y a plus de photo dans la sequence ont efface la séquence
                if (ordre == 0)
                    DeleleSequencePhoto();
            };

            // After the rows are written but before commit, builds one instruction batch for the
            // replicator. It rewrites all kept list rows when the order changed, updates the link
            // table's no_sequencephoto when SetLien gave a reference, and quarantines the replaced
            // sequence when SetOldNoSequencePhoto gave one. The batch is sent even when empty, and
            // its return number is added to e.NoReturns.
            EvApresSauvegardeAvantCommit += (sender, e) =>
            {
                Instructions ins = new Instructions();

                List<Fields> ListOfFields = new List<Fields>();
                int NbPhotos = 0;
                foreach (TClassTable ClassTable in (TClassTable)_SequencePhoto.GetTables("listesequencephoto"))
                {
                    if (!ClassTable.A_Supprimer)
                    {
                        NbPhotos++;
                        // AutoFields collects each kept row's fields in collection order, which
                        // matches the indexes assigned before save.
                        ListOfFields.Add(ClassTable.AutoFields(e.ContexteDeSauvegarde, true));
                    }
                }
                if (_ModifOrdre && NbPhotos != 0)
                {
                    InstBlockLienMagic BlockLienMagic = new InstBlockLienMagic("listesequencephoto", ListOfFields.ToArray(), "no_sequencephoto");
                    ins.Add(BlockLienMagic);
                }

                // A zero reference means no linking row, so no link update is queued.
                if (_NoRefLien != 0)
                {
                    Instruction updateLienMagique = null;
                    if (_SequencePhoto.A_Supprimer)
                    {
                        // A deleted sequence clears the link by writing the %nil% marker.
                        updateLienMagique = new InsUpdateMagic(_TableLien, new Field("no_sequencephoto", "%nil%"), _NoRefLien.ToString());
                    }
                    else
                    {
                        Fields Champs = new Fields();
                        // Preference order: the row's magic field when it has one, then its stored
                        // number, then %nil% when neither exists.
                        MagicField Magic = _SequencePhoto.GetMagicField("no_sequencephoto");
                        if (Magic != null)
                            Champs.Add(Magic);
                        else if (_SequencePhoto["no_sequencephoto"] != null)
                            Champs.Add(new Field("no_sequencephoto", (long)_SequencePhoto["no_sequencephoto"]));
                        else
                            Champs.Add(new Field("no_sequencephoto", "%nil%"));

                        updateLienMagique = new InsUpdateMagic(_TableLien, Champs, _NoRefLien.ToString());
                    }

                    ins.Add(updateLienMagique);
                }

                // The replaced sequence gets quarantaine = 1 only when at most one critmod row
                // still references it; the condition's {0} is filled from the No_SequencePhoto
                // field.
                if (_NoOLDSequencePhoto != null)
                {
                    var insUpdateOldSequencePhoto =
                        new InstructionUpdateWithCondition("SequencePhoto",
                            new[] { new Field("quarantaine", 1) },
                            "no_sequencephoto = '{0}' AND (SELECT count(*) FROM critmod WHERE no_sequencephoto = '{0}') <= 1",
                            new[] { new Field("No_SequencePhoto", _NoOLDSequencePhoto.Value) },
                            false);
                    insUpdateOldSequencePhoto.Erreur = false;
                    ins.Add(insUpdateOldSequencePhoto);
                }

                e.NoReturns.Add((e.ContexteMetier.SendToReplicateur(ins, RepPriorities, JobTypes, null, false)));
            };

            // Rows marked for deletion are collected first and removed in one call, so the
            // collection is not changed while it is enumerated; the count cache is then
            // invalidated.
            EvApresSauvegarde += (sender, e) =>
            {
                var TableParent = _SequencePhoto.GetTables("listesequencephoto");
                var ListToDelete = new List<TClassTable>();

                foreach (TClassTable ClassTable in (TClassTable)TableParent)
                {
                    if (ClassTable.A_Supprimer)
                        ListToDelete.Add(ClassTable);
                }

                if (ListToDelete.Count > 0)
                    TableParent.RemoveRange(ListToDelete);

                _CacheCountPhoto = -1;
            };
        }

        /// <summary>
        /// Creates the root sequence row, whose construction event adds the listesequencephoto
        /// child collection, and resets the count cache.
        /// </summary>
        protected override TClassTable[] NewClass(TClassTable Parent, CMetier.ContexteCMetier ContexteCMetier)
        {
            _SequencePhoto = new TClassTable(Parent, new Ref_SequencePhoto(), ContexteCMetier);
            _CacheCountPhoto = -1;

            return new TClassTable[] { _SequencePhoto };
        }
        /// <summary>
        /// True exactly when the instruction in progress targets the photo table; the other
        /// arguments are ignored.
        /// </summary>
        protected override bool ConditionCoupureInstruction(Instructions InsTemp, Instruction InsEnCours, int ConditionCoupureInstruction)
        {
            return InsEnCours.Table == "photo";
        }

        public int GetPhotoMaxSize()
        {
            if (_PhotosSizeMax == 0)
                return _ParamsValues.LocalComportement.DiaporamaInsertPhotoMaxSize;

            return _PhotosSizeMax;
        }

        /// <summary>
        /// A direct cast, so a null nom returns null.
        /// </summary>
        public string GetSequencePhotoNom()
        {
            return (string)_SequencePhoto["nom"];
        }
        /// <summary>
        /// Returns 0 for a sequence with no number yet.
        /// </summary>
        public long GetSequencePhotoNoSequencePhoto()
        {
            if (_SequencePhoto["no_sequencephoto"] == null)
                return 0;
            return (long)_SequencePhoto["no_sequencephoto"];
        }

        /// <summary>
        /// Read-only view over one listesequencephoto row and its photo child; every access reads
        /// the rows live.
        /// </summary>
        public class Photo
        {
            private TPhoto _Photo;

            private TClassTable _ListeSequencePhoto;

            /// <summary>
            /// Magic number of the list row, the key that GetPhoto, DeletePhoto and
            /// SetSequencePhotoPhoto accept.
            /// </summary>
            public MagicNumber MagicRef => _ListeSequencePhoto.MagicNumber;

            #region constructor
            internal Photo(TClassTable listesequencephoto)
            {
                _ListeSequencePhoto = listesequencephoto;
                _Photo = (TPhoto)listesequencephoto.GetTable("photo");
            }
            #endregion

            public string MD5
            {
                get { return (string)_Photo["md5"]; }
            }
            public int Size
            {
                get { return (int)_Photo["size"]; }
            }
            public string Data
            {
                get { return (string)_Photo["data"]; }
            }
            /// <summary>
            /// Decoded lazily from the data column on first access, unless a reload injected an
            /// image.
            /// </summary>
            public Image Image
            {
                get { return _Photo.Image; }
            }
            public ImageFormat ImageFormat
            {
                get { return _Photo.ImageFormat; }
            }
            /// <summary>
            /// 0 when the photo row has no number yet.
            /// </summary>
            public long No_Photo
            {
                get
                {
                    if (_Photo["no_photo"] == null)
                        return 0;
                    else
                        return (long)_Photo["no_photo"];
                }
            }
            public TypeQuarantaine Quarantaine
            {
                get { return (TypeQuarantaine)_Photo["quarantaine"]; }
            }
        }
        /// <summary>
        /// Builds views for displayed rows whose photo is not quarantined. A displayed row that is
        /// marked for deletion but not quarantined also gets its photo child deleted, so this call
        /// changes state.
        /// </summary>
        public List<Photo> GetPhotos()
        {
            List<Photo> ListPhoto = new List<Photo>();

            foreach (TClassTable ClassTable in ((TClassTable)_SequencePhoto.GetTables("listesequencephoto")).A_Afficher)
            {
                TClassTable Photo = ClassTable.GetTable("photo");

                // On ignore les photo mise en quarantaine
                if ((Photo["quarantaine"] == null || (TypeQuarantaine)Photo["quarantaine"] == TypeQuarantaine.Ok))
                {
                    if (!ClassTable.A_Supprimer)
                    {
                        ListPhoto.Add(new Photo(ClassTable));
                    }
                    else
                        Photo.Delete();
                }
            }

            return ListPhoto;
        }
        /// <summary>
        /// Looks the row up by magic number in the whole collection, not only among displayed rows.
        /// </summary>
        public Photo GetPhoto(MagicNumber MagicPhoto)
        {
            return new Photo(((TClassTable)_SequencePhoto.GetTables("listesequencephoto"))[MagicPhoto]);
        }
        /// <summary>
        /// Unlike GetPhotos, this includes quarantined rows and displayed rows marked for deletion,
        /// and returns the numbers as strings.
        /// </summary>
        public List<string> GetNoPhotos()
        {
            List<string> ListPhoto = new List<string>();

            foreach (TClassTable ClassTable in ((TClassTable)_SequencePhoto.GetTables("listesequencephoto")).A_Afficher)
            {
                ListPhoto.Add(((TClassTable)ClassTable.GetTable("photo"))["no_photo"].ToString());
            }

            return ListPhoto;
        }

        /// <summary>
        /// Counts displayed rows that are not marked for deletion and whose photo is not
        /// quarantined, the same rows GetPhotos returns. The result stays cached until a mutation
        /// resets it to -1; an exception while counting leaves it stale and the method reports 0.
        /// </summary>
        public int CountPhoto()
        {
            if (_CacheCountPhoto < 0)
            {
                int NbPhotos = 0;
                try
                {
                    foreach (TClassTable ClassTable in ((TClassTable)_SequencePhoto.GetTables("listesequencephoto")).A_Afficher)
                    {
                        if (!ClassTable.A_Supprimer)
                        {
                            TClassTable Photo = ClassTable.GetTable("photo");
                            if (Photo["quarantaine"] == null || (TypeQuarantaine)Photo["quarantaine"] == TypeQuarantaine.Ok)
                                NbPhotos++;
                        }
                    }
                    _CacheCountPhoto = NbPhotos;
                }
                catch
                {
                    _CacheCountPhoto = -1;
                }
            }

            if (_CacheCountPhoto > 0)
                return _CacheCountPhoto;
            return 0;
        }

        #region Constructeur Photo
        /// <summary>
        /// Adds a row that references an existing photo by number, with no image data. Like every
        /// mutator here, it locks MutexRead and resets the count cache inside the lock.
        /// </summary>
        public MagicNumber AddPhoto(long No_Photo)
        {
            lock (MutexRead)
            {
                TClassTable ClassTable = _SequencePhoto.GetTables("listesequencephoto").AddNewClassTable();

                ClassTable["no_photo"] = No_Photo;
                _CacheCountPhoto = -1;
                return ClassTable.MagicNumber;
            }
        }
        /// <summary>
        /// Adds an empty row; the returned magic number lets the caller fill it later, for example
        /// through SetSequencePhotoPhoto.
        /// </summary>
        public MagicNumber AddPhoto()
        {
            lock (MutexRead)
            {
                TClassTable ClassTable = _SequencePhoto.GetTables("listesequencephoto").AddNewClassTable();

                _CacheCountPhoto = -1;
                return ClassTable.MagicNumber;
            }
        }

        /// <summary>
        /// Returns null for an empty name. The nested AddPhoto takes the same lock again, which a
        /// C# lock allows on the same thread. Image.FromFile throws OutOfMemoryException for files
        /// GDI+ cannot decode, and that becomes a translated "incompatible file" error.
        /// </summary>
        public MagicNumber AddPhoto(string FileName)
        {
            lock (MutexRead)
            {
                if (FileName == "")
                    return null;

                try
                {
                    using (Image img = Image.FromFile(FileName, true))
                        return AddPhoto(img, MetierSequencePhoto.GetImageFormat(FileName));
                }
                catch (OutOfMemoryException)
                {
                    throw new FENBEZO_Exception(16777379, LoadPack.Translate("Fichier incompatible"));
                }
            }
        }

        /// <summary>
        /// Chooses the encoder format from the extension, case-insensitively; unlisted extensions
        /// and names without one fall back to Jpeg.
        /// </summary>
        public static System.Drawing.Imaging.ImageFormat GetImageFormat(string FileName)
        {
            switch (new FileInfo(FileName).Extension.ToLower())
            {
                case ".gif":
                    return ImageFormat.Gif;
                case ".png":
                    return ImageFormat.Png;
                case ".bmp":
                    return ImageFormat.Bmp;
                case ".jpeg":
                case ".jpg":
                    return ImageFormat.Jpeg;
                case ".exif":
                    return ImageFormat.Exif;
                case ".tiff":
                    return ImageFormat.Tiff;
                default:
                    return ImageFormat.Jpeg;
            }
        }

        /// <summary>
        /// With OnePictureOnly the loop leaves ClassTable on the last displayed row, which is
        /// overwritten. Otherwise, or when nothing is displayed, a new row is appended.
        /// TPhoto.SetImage resizes the image to GetPhotoMaxSize and re-encodes it.
        /// </summary>
        public MagicNumber AddPhoto(Image Photo, ImageFormat ImageFormat)
        {
            lock (MutexRead)
            {
                var Tables = _SequencePhoto.GetTables("listesequencephoto");

                TClassTable ClassTable = null;
                if (OnePictureOnly == true)
                {
                    foreach (TClassTable ClassT in ((TClassTable)Tables).A_Afficher)
                        ClassTable = ClassT;
                }

                if (ClassTable == null)
                    ClassTable = Tables.AddNewClassTable();
                ((TPhoto)ClassTable.GetTable("photo")).SetImage(Photo, ImageFormat, GetPhotoMaxSize());
                _CacheCountPhoto = -1;

                return ClassTable.MagicNumber;
            }
        }

        /// <summary>
        /// Selects the row the same way as the image overload, but stores the bytes and MD5 as
        /// given, with no resize, re-encoding or hash check.
        /// </summary>
        public MagicNumber AddPhoto(string MD5, byte[] PhotoBytes)
        {
            lock (MutexRead)
            {
                var Tables = _SequencePhoto.GetTables("listesequencephoto");

                TClassTable ClassTable = null;
                if (OnePictureOnly == true)
                {
                    foreach (TClassTable ClassT in ((TClassTable)Tables).A_Afficher)
                        ClassTable = ClassT;
                }

                if (ClassTable == null)
                    ClassTable = Tables.AddNewClassTable();

                ((TPhoto)ClassTable.GetTable("photo")).SetImage(MD5, PhotoBytes);
                _CacheCountPhoto = -1;
                return ClassTable.MagicNumber;
            }
        }

        /// <summary>
        /// Deletes only the first row in collection order whose no_photo equals the number,
        /// skipping rows where it is null. When nothing matches, nothing changes and the cache
        /// stays valid.
        /// </summary>
        public void DeletePhoto(long No_Photo)
        {
            lock (MutexRead)
            {
                MagicNumber MagicListPhoto = null;
                foreach (TClassTable ClassTable in ((TClassTable)_SequencePhoto.GetTables("listesequencephoto")))
                    if (ClassTable["no_photo"] != null && (long)ClassTable["no_photo"] == No_Photo)
                    {
                        MagicListPhoto = ClassTable.MagicNumber;
                        break;
                    }
                if (MagicListPhoto != null)
                {
                    ((TClassTable)_SequencePhoto.GetTables("listesequencephoto")).Delete(MagicListPhoto);
                    _CacheCountPhoto = -1;
                }
            }
        }
        public void DeletePhoto(MagicNumber MagicListPhoto)
        {
            lock (MutexRead)
            {
                ((TClassTable)_SequencePhoto.GetTables("listesequencephoto")).Delete(MagicListPhoto);
                _CacheCountPhoto = -1;
            }
        }
        public void DeleteAllPhoto()
        {
            lock (MutexRead)
            {
                ((TClassTable)_SequencePhoto.GetTables("listesequencephoto")).Delete();
                _CacheCountPhoto = -1;
            }
        }

        /// <summary>
        /// EvAvantSauvegarde also calls this when no row is kept, and a deleted sequence makes the
        /// save clear the link reference.
        /// </summary>
        public void DeleleSequencePhoto()
        {
            lock (MutexRead)
            {
                _SequencePhoto.Delete();
                _CacheCountPhoto = -1;
            }
        }
        #endregion

        /// <summary>
        /// Stores the name trimmed and lower-cased, so ' Summer ' becomes 'summer'; a null name
        /// throws.
        /// </summary>
        public void SetSequencePhotoNom(string Nom)
        {
            _SequencePhoto["nom"] = Nom.Trim().ToLower();
        }
        /// <summary>
        /// Same OutOfMemoryException translation as AddPhoto(string) for files GDI+ cannot decode.
        /// </summary>
        public void SetSequencePhotoPhoto(MagicNumber MagicListPhoto, string FileName)
        {
            try
            {
                using (Image img = Image.FromFile(FileName, true))
                {
                    SetSequencePhotoPhoto(MagicListPhoto, img, MetierSequencePhoto.GetImageFormat(FileName));
                }
            }
            catch (OutOfMemoryException)
            {
                throw new FENBEZO_Exception(16777379, LoadPack.Translate("Fichier incompatible"));
            }
        }
        /// <summary>
        /// Replaces the image of an existing row, resized to GetPhotoMaxSize; unlike AddPhoto it
        /// ignores OnePictureOnly and never appends a row.
        /// </summary>
        public void SetSequencePhotoPhoto(MagicNumber MagicListPhoto, Image Photo, ImageFormat ImageFormat)
        {
            ((TPhoto)((TClassTable)_SequencePhoto.GetTables("listesequencephoto"))[MagicListPhoto].GetTable("photo"))
                .SetImage(Photo, ImageFormat, GetPhotoMaxSize());
        }
        /// <summary>
        /// SetTablePosition handles the position, including Fixe; EvAvantSauvegarde later
        /// recomputes the saved index from the resulting order.
        /// </summary>
        public void SetSequencePhotoPhotoPosition(MagicNumber MagicListPhoto, int Pos, bool Fixe)
        {
            ((TClassTable)_SequencePhoto.GetTables("listesequencephoto")).SetTablePosition(MagicListPhoto, Pos, Fixe);
        }

        /// <summary>
        /// Number of a sequence this one replaces; when set, the save queues a quarantine update
        /// for it.
        /// </summary>
        private long? _NoOLDSequencePhoto = null;
        public void SetOldNoSequencePhoto(long? NoSequencePhoto)
        {
            _NoOLDSequencePhoto = NoSequencePhoto;
        }
        /// <summary>
        /// An empty string or the %nil% marker clears it; any other value must parse as a long.
        /// </summary>
        public void SetOldNoSequencePhoto(string NoSequencePhoto)
        {
            if (NoSequencePhoto == "" || NoSequencePhoto == "%nil%")
                SetOldNoSequencePhoto((long?)null);
            else
                SetOldNoSequencePhoto(Convert.ToInt64(NoSequencePhoto));
        }

        /// <summary>
        /// Link target given by SetLien: the table and row whose no_sequencephoto column the save
        /// updates; _NoRefLien 0 turns that update off.
        /// </summary>
        private string _TableLien = "";
        private string _NomRefLien = "";
        private long _NoRefLien = 0;

        public void SetLien(string Table, string NomRef, long NoRef)
        {
            _TableLien = Table;
            _NomRefLien = NomRef;
            _NoRefLien = NoRef;
        }
        public void SetLien(string Table, string NomRef, string NoRef)
        {
            SetLien(Table, NomRef, Convert.ToInt64(NoRef));
        }

        /* Ref Table */
        #region Ref
        private class Ref_SequencePhoto : TRefTable
        {
            /// <summary>
            /// Each sequencephoto row built from this reference gets a listesequencephoto child
            /// collection, read access forced on quarantaine, and a translated "Diaporama" read
            /// value for nom.
            /// </summary>
            public Ref_SequencePhoto()
                : base("sequencephoto")
            {
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    new TClassTables(e.Parent, new Ref_ListeSequencePhoto());
                    e.Parent.Comportement.Force(TypeRW.Lecture, "quarantaine");
                    e.Parent.SetLecture("nom", LoadPack.Translate("Diaporama"));
                };
            }
        }
        private class Ref_ListeSequencePhoto : TRefTable
        {
            /// <summary>
            /// Each listesequencephoto row gets exactly one photo child, the one GetTable("photo")
            /// returns elsewhere. The new TPhoto takes the row as parent, and the local variable is
            /// not used again.
            /// </summary>
            public Ref_ListeSequencePhoto()
                : base("listesequencephoto")
            {
                TypeInsWrite = TypeInsWrite.HighThanType2;
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                    TClassTable ClassTable = new TPhoto(e.Parent);
                };
            }
        }
        private class Ref_Photo : TRefTable
        {
            /// <summary>
            /// Manual creation of a photo row produces an InsertPhoto instruction built from its
            /// fields.
            /// </summary>
            public override Instruction OnCreateInstructionForManual(TClassTable obj, string table, Fields fields)
            {
                return new InsertPhoto(fields);
            }

            public Ref_Photo()
                : base("photo")
            {
                TypeInsWrite = TypeInsWrite.HighThanType3;
                this.EvConstruction += (object sender, EventArgsConstruction e) =>
                {
                };
            }
        }
        #endregion

        /* TClassTable */
        #region TClassTable
        private class TPhoto : TClassTable
        {
            /// <summary>
            /// Decoded or injected picture; null until first needed.
            /// </summary>
            private Image _Image;

            public Image Image
            {
                get
                {
                    // Decodes the base64 data column once; later reads reuse it until SetImage or
                    // InjectImage replaces it.
                    if (_Image == null)
                        _Image = StringSQL.ImgFromBase64((string)this["data"]);
                    return _Image;
                }
            }

            /// <summary>
            /// Each photo row implemented during a load raises the read-context event, which
            /// advances _CptPhoto and the load percentage.
            /// </summary>
            public TPhoto(TClassTable Parent)
                : base(Parent, new Ref_Photo())
            {
                this.EvImplementation += (object sender, ContexteDeLecture.ContexteDeLectureEventArgs e) =>
                {
                    e.ContexteDeLecture.OnEvContexteDeLecture();
                };
            }

            internal void InjectImage(Image img)
            {
                _Image = img;
            }

            /// <summary>
            /// Resizes to TailleMax and encodes in the given format, then stores the base64 data,
            /// the MD5 of the encoded bytes, the byte size, the format and an Ok quarantine before
            /// marking the row created. The stored bytes are the resized encoding, not the original
            /// file.
            /// </summary>
            public void SetImage(Image Image, ImageFormat ImageFormat, int TailleMax)
            {
                _Image = LoadPack.RetailImg(Image, TailleMax);

                byte[] Bytes;

                Bytes = LoadPack.HiResSaveImg(_Image, ImageFormat, null);
                string md5 = IOLicence.Md5Hash.HexaHash(Bytes);

                this["data"] = Convert.ToBase64String(Bytes);
                this["md5"] = md5;
                this["size"] = Bytes.Length;
                this["imageformat"] = ImageFormat;
                this["quarantaine"] = (int)TypeQuarantaine.Ok;
                SetCreation();
            }
            /// <summary>
            /// Rows set through the byte overload, or loaded with no format, report Jpeg.
            /// </summary>
            public ImageFormat ImageFormat
            {
                get
                {
                    if (this["imageformat"] == null)
                        return ImageFormat.Jpeg;
                    return (ImageFormat)this["imageformat"];
                }
            }

            /// <summary>
            /// Trusts the caller's MD5 and leaves imageformat unchanged.
            /// </summary>
            public void SetImage(string Md5, byte[] PhotoBytes)
            {
                this["data"] = Convert.ToBase64String(PhotoBytes);
                this["md5"] = Md5;
                this["size"] = PhotoBytes.Length;
                this["quarantaine"] = (int)TypeQuarantaine.Ok;
                SetCreation();
            }
        }
        #endregion

        /// <summary>
        /// Creates an instance with the context's user parameters and loads one sequence with its
        /// rows ordered by index, the order EvAvantSauvegarde writes. The number is converted to
        /// long before it is formatted into the condition, so a non-numeric value throws.
        /// </summary>
        public static MetierSequencePhoto LoadFromSequencePhoto(ContexteMetier Contexte, string No_SequencePhoto)
        {
            MetierSequencePhoto SequencePhoto = new MetierSequencePhoto(Contexte.UserParams);
            SequencePhoto.Load(Contexte,
                new ChampWhere(AliasSequencePhoto, string.Format("{0}.no_sequencephoto = {1}", AliasSequencePhoto, Convert.ToInt64(No_SequencePhoto)), "", ""),
                new ChampWhere("listesequencephoto", "", "listesequencephoto.index ASC", ""));
            return SequencePhoto;
        }

        /// <summary>
        /// Same load on an existing instance, which keeps its own parameters.
        /// </summary>
        public void Load(ContexteMetier Contexte, string No_SequencePhoto)
        {
            Load(Contexte,
                new ChampWhere(AliasSequencePhoto, string.Format("{0}.no_sequencephoto = {1}", AliasSequencePhoto, Convert.ToInt64(No_SequencePhoto)), "", ""),
                new ChampWhere("listesequencephoto", "", "listesequencephoto.index ASC", ""));
        }

        /// <summary>
        /// Copies the name and the non-quarantined displayed photos, re-encoded through AddPhoto.
        /// The copy has no sequence number, link or replaced sequence, so it saves as a new
        /// sequence. GetPhotos' side effect on rows marked for deletion applies to the source.
        /// </summary>
        public MetierSequencePhoto Clone()
        {
            MetierSequencePhoto NewSequencePhoto = new MetierSequencePhoto(_ParamsValues);
            foreach (Photo Photo in GetPhotos())
                NewSequencePhoto.AddPhoto(Photo.Image, Photo.ImageFormat);
            NewSequencePhoto.SetSequencePhotoNom(GetSequencePhotoNom());

            return NewSequencePhoto;
        }
        /// <summary>
        /// Reports no check failures.
        /// </summary>
        public override List<int> ListCheckData(ContexteMetier ContexteMetier)
        {
            return new List<int>();
        }

        /// <summary>
        /// Replaces the Normal priority set in the constructor for later saves.
        /// </summary>
        public void SetRepPriorities(DalvaFen.Constantes.RepPriorities RepPriorities)
        {
            this.RepPriorities = RepPriorities;
        }
    }
}
