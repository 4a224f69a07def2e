/*
 * Caches the enabled, non-quarantined definitions of one category read from the definitions table,
 * grouped by profile and by filter field. LoadFromBase reads the rows through a connection or a
 * pool, builds two new maps, then swaps both fields in. Get loads lazily under a lock on first use
 * or after Invalidate. It returns the shared entries under the empty profile plus those of the
 * requested profile. Subclasses supply the category number and the XML parser.
 */
using System;
using ManagedReports.Elements;
using System.Data;
using System.Linq;
using System.Data.Common;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text;
using RepGestionSQL;
using TemplateObjet;
using LoadResources;
using CustomReports.Description;

namespace CustomReports
{
  public abstract class CustomCollection<CustomType> where CustomType : ICustomDescriptable
  {
    /// <summary>
    /// Guards the lazy load so that concurrent Get calls run LoadFromBase only once.
    /// </summary>
    private readonly object _LoadSyncObj = new object();

    /// <summary>
    /// Profile number to definitions; "" holds those with no profile, and null means not loaded.
    /// </summary>
    private ConcurrentDictionary<string,List<CustomType>> _CollectionByProfil;
    /// <summary>
    /// Per profile, maps a lower-case filter type name to the definitions that have a filter option
    /// of that type.
    /// </summary>
    private ConcurrentDictionary<string,ConcurrentDictionary<string,List<CustomType>>> _CollectionByProfilAndFilterField;


    protected abstract int Category { get; }
    
    protected abstract CustomType LoadFromXml(string xml);

    /// <summary>
    /// Only the by-profile map is cleared; Get tests that one, so the next Get reloads both.
    /// </summary>
    public void Invalidate()
    {
      _CollectionByProfil = null;
    }

    public void LoadFromBase(ProgressTraitment loadTraitment,DbConnection sqlConnection = null,ISqlConnectionsPool sqlPool =null)
    {
      var newCollectionByProfil = new ConcurrentDictionary<string,List<CustomType>>();
      // The "" entry always exists, so Get finds a shared list even when every row has a profile.
      newCollectionByProfil.TryAdd("", new List<CustomType>());
      string cmd = "SELECT def, no_profil FROM definitions WHERE quarantaine = 0 AND enabled = 1 AND category = {0}";

      SQLDirectReader reader;
      // A connection takes precedence over a pool; with neither, an exception is thrown.
      if (sqlConnection == null)
      { 
        if(sqlPool == null)
          throw new Exception(LoadPack.Translate("Vous devez fournir une connexion ou un pool de connexion !"));
        reader = new SQLDirectReader(sqlPool,string.Format(cmd,Category));
      } else
        reader = new SQLDirectReader(sqlConnection,string.Format(cmd,Category));

      reader.DatasTraitment += (r,result) => 
      {
        while (result.DataReader.Read())
        {
          var chartDesc = LoadFromXml(result.DataReader.GetString(0));
          // Rows whose XML parses to null are skipped.
          if (chartDesc != null)
          {
            // A NULL profile column puts the definition in the shared "" list.
            string filer_no_profil = result.DataReader.IsDBNull(1) ? null : result.DataReader.GetString(1);
            if (filer_no_profil == null)
              filer_no_profil = "";
            if (!newCollectionByProfil.ContainsKey(filer_no_profil))
              newCollectionByProfil.TryAdd(filer_no_profil,new List<CustomType>());
            newCollectionByProfil[filer_no_profil].Add(chartDesc);
          }
        }
      };
      reader.Execute(loadTraitment);

      var newCollectionByProfilAndFilterField = new ConcurrentDictionary<string,ConcurrentDictionary<string,List<CustomType>>>();

      // The filter-field map gets one entry per profile, where each definition is listed under the
      // filter field of each of its filter options, in lower case.
      foreach(var noProfilAndCharts in newCollectionByProfil)
      {
        if (!newCollectionByProfilAndFilterField.ContainsKey(noProfilAndCharts.Key))
          newCollectionByProfilAndFilterField.TryAdd(noProfilAndCharts.Key, new ConcurrentDictionary<string, List<CustomType>>());
        // Distinct keeps a definition from being listed twice under one field when it has several
        // filters of the same type.
        foreach(var chartDesc in noProfilAndCharts.Value.Where(c => c.OptionsDescription != null))
          foreach(string filterField in chartDesc.OptionsDescription.OfType<CROptionFilterDescription>().Select(o => o.FilterType.ToString().ToLower()).Distinct())
            newCollectionByProfilAndFilterField[noProfilAndCharts.Key].GetOrAdd(filterField, k => new List<CustomType>()).Add(chartDesc);
      }

      // Cette facon de faire permet de définir tout le tableau au 'même moment', cad qu'une requete en cours ne se mélangera pas aux autres
      _CollectionByProfil = newCollectionByProfil;
      _CollectionByProfilAndFilterField = newCollectionByProfilAndFilterField;
    }

    public CustomType[] Get(ProgressTraitment loadTraitment,DbConnection sqlConnection = null,ISqlConnectionsPool sqlPool = null,string filterField = null,string no_profil = null)
    {
      List<CustomType> results = new List<CustomType>();
      // Both maps are read into locals so the rest of the call uses one snapshot, even if a reload
      // swaps the fields meanwhile.
      var collection = _CollectionByProfil;
      var collectionByFilter = _CollectionByProfilAndFilterField;
      if(collection == null)
      {
        // Checked again inside the lock, so a thread that waited here does not reload what another
        // thread just loaded.
        lock(_LoadSyncObj)
        {
          if(_CollectionByProfil == null)
          {
            LoadFromBase(loadTraitment,sqlConnection,sqlPool);
          }
          collection = _CollectionByProfil;
          collectionByFilter = _CollectionByProfilAndFilterField;
        }
      }
      if (filterField == null || filterField == "")
      {
        if (collection.ContainsKey(""))
          results.AddRange(collection[""]);
        // A profile adds its own definitions after the shared ones; an empty or unknown profile
        // gets only the shared ones.
        if (no_profil != null && no_profil != "" && collection.ContainsKey(no_profil))
          results.AddRange(collection[no_profil]);
      }
      else
      {
        // Trimmed and lower-cased to match the keys built in LoadFromBase, so " Foo " finds "foo".
        filterField = filterField.Trim().ToLower();
        if (collectionByFilter.ContainsKey("") && collectionByFilter[""].ContainsKey(filterField))
          results.AddRange(collectionByFilter[""][filterField]);
        if (no_profil != null && no_profil != "" && collectionByFilter.ContainsKey(no_profil) && collectionByFilter[no_profil].ContainsKey(filterField))
          results.AddRange(collectionByFilter[no_profil][filterField]);
      }
      return results.ToArray();
    }
  }
}
