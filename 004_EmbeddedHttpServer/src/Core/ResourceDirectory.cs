/*
 * Stores resources in a tree keyed by URL path segments and finds the resource for a request path.
 * Adding walks or creates one child node per segment after the leading slash. Lookup prefers an
 * exact segment, then a "*" node matching one segment, then a "**" node matching the rest of the
 * path.
 */
using System.Collections.Concurrent;
using System.Web;

namespace EmbeddedHttpServer.Core
{
    public class ResourceDirectory
    {
        public string Name;
        public HttpResource Resource;
        private ConcurrentDictionary<string, ResourceDirectory> _SubDirectories = new ConcurrentDictionary<string, ResourceDirectory>();

        private void Add(string[] pathTree, int index, HttpResource resource)
        {
            ResourceDirectory dir = new ResourceDirectory();

            dir.Name = pathTree[index];
            // GetOrAdd keeps any node already present, so resources sharing a prefix share nodes;
            // registering the same path twice replaces the earlier resource.
            dir = _SubDirectories.GetOrAdd(dir.Name, dir);
            index++;
            if (index < pathTree.Length)
            {
                // on n'est pas à la fin => répartition dans le sous-repertoire
                dir.Add(pathTree, index, resource);
            }
            else
            {
                // fin de l'arbre  => final resource
                dir.Resource = resource;
            }
        }

        public void Add(HttpResource resource)
        {
            // Index 1 skips the empty segment before the leading '/', so paths must start with
            // '/'.
            Add(resource.Path.Split('/'), 1, resource);
        }

        private HttpResource Fetch(string[] pathTree, int index)
        {
            // Only request segments are URL-decoded; registered names are compared as stored.
            string decodedPath = HttpUtility.UrlDecode(pathTree[index]);
            if (_SubDirectories.TryGetValue(decodedPath, out var dir))
            {
                // chemin conforme
                if (index == pathTree.Length - 1)
                {
                    if (dir.Resource != null)
                        return dir.Resource;
                }
                else
                {
                    HttpResource candidate = dir.Fetch(pathTree, index + 1);
                    if (candidate != null)
                        return candidate;
                }
            }
            if (_SubDirectories.TryGetValue("*", out dir))
            {
                // chemin conforme
                if (index == pathTree.Length - 1)
                {
                    if (dir.Resource != null)
                        return dir.Resource;
                }
                else
                {
                    HttpResource candidate = dir.Fetch(pathTree, index + 1);
                    if (candidate != null)
                        return candidate;
                }
            }
            if (_SubDirectories.TryGetValue("**", out dir))
            {
                // fin du parcours : cascade 
                return dir.Resource;
            }

            // pas trouvé : on continu pas
            return null;
        }

        public HttpResource Fetch(string path)
        {
            return Fetch(path.Split('/'), 1);
        }
    }
}
