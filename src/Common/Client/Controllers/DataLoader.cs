/*
 * Brings cached static collections up to date against the server's version table. UpdateAll
 * fetches the versions, StartLoading flattens them and compares them with the table stored in the
 * cache; collections with a matching version and cached data are served from the cache, and the
 * rest are downloaded, one request per collection except ships, which arrive in a single request
 * and are split per ship. Each download is parsed off the main thread, cached and passed to
 * onLoad, and a shared counter ends the run once every listed item has arrived. The new version
 * table is saved only then, so an interrupted run downloads the stale items again next time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Client.Serializers;
using Common.Models.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UniRx;

namespace Common.Client.Controllers
{
    internal class DataLoader
    {
        /// <summary>
        /// Cache key under which the last completed version table is stored, next to the
        /// collections' own keys.
        /// </summary>
        private const string versionKey = "version";
        private readonly IHttpConnection _connection;
        private readonly string _apiUrl;
        private readonly string _versionUrl;
        private readonly string _domain;
        /// <summary>
        /// Ships come from this separate endpoint, not from _apiUrl + "ships".
        /// </summary>
        private readonly string _shipsUrl;

        private readonly ICache _cache;

        private readonly Action<string> _message;
        private readonly Action<string> _error;
        /// <summary>
        /// The starting value is replaced by the size of the download list in StartLoading before
        /// any download starts.
        /// </summary>
        private int _numCollections = 13;
        private int _downloadedCollections;
        /// <summary>
        /// Guards LoadShipsNew so that one run sends a single ships request, although every
        /// "ships/i" entry in the list reaches it.
        /// </summary>
        private bool shipsStartDownload;

        public DataLoader(IHttpConnection http, string domain, ICache cache, Action<string> messageCallback, Action<string> errorCallback)
        {
            _connection = http;
            _domain = domain;
            _cache = cache;
            _error = errorCallback;
            _apiUrl = _domain + "api/";
            _versionUrl = _domain + "api/versions";
            _shipsUrl = _domain + "api/v1/static/ships";
        }

        /// <summary>
        /// Обновление всех данных, выполняет обработку запросов геттеров
        /// </summary>
        public void UpdateAll(Action<int> onStart, Action<string, JContainer> onLoad, Action onEnd)
        {
            // The raw versions text is handed on unparsed; if the request fails, _error is called
            // and nothing else in the run happens.
            _connection.SendGet(_versionUrl, delegate(string versionRaw) {
                StartLoading(onStart,versionRaw, onLoad, onEnd);
            }, _error);
        }

        private void ReadRawVersions(string raw, Action<JObject> success)
        {
            Observable.Start(() =>
            {
                return Json.Deserialize(raw) as JObject;
            }).ObserveOnMainThread().Subscribe((versions) =>
            {
                // Remove id
                versions.Remove("_id");
                JToken ships = null;
                // The "ships" entry is an array holding one version per ship; it is flattened into
                // keys "ships/0", "ships/1" and so on, so [3, 5] becomes "ships/0": 3 and
                // "ships/1": 5, and each ship is compared and downloaded on its own.
                if (versions.TryGetValue("ships", out ships))
                {
                    JArray shipsArray = ships as JArray;
                    for (int i = 0; i < shipsArray.Count; i++)
                    {
                        versions.Add("ships/" + i, (int)shipsArray[i]);
                    }

                    versions.Remove("ships");
                }

                success(versions);
            });
        }

        private void StartLoading(Action<int> onStart, string versionRaw, Action<string, JContainer> onLoad, Action onEnd)
        {
            ReadRawVersions(versionRaw, versionNow => {
                JObject versionCache = null;
                string versionCacheRaw = _cache.Get(versionKey);
                // With no stored table, every key of the current table is downloaded.
                if (versionCacheRaw != null) {
                    versionCache = Json.Deserialize(versionCacheRaw) as JObject;
                }

                var downloadList = new List<string>();

                var startDwn = new Action<List<string>>((x) =>
                {
                    // The counter and the ships request are reset per run; completion fires when
                    // the downloaded count reaches the list size.
                    onStart.Invoke(x.Count());
                    _downloadedCollections = 0;
                    shipsStartDownload = false;
                    _numCollections = x.Count();
                    // An empty list means everything came from the cache, so onEnd fires at once
                    // and the stored version table is left as it is.
                    if (_numCollections == 0)
                    {
                        onEnd.Invoke();
                    }
                    else
                    {
                        LoadAll(x, onLoad, delegate() {
                            // The table is stored only after every listed item has been loaded.
                            _cache.Set(versionKey, versionNow.ToString());
                            onEnd();
                        });
                    }
                });

                if (versionCache == null) {
                    // Every key is listed, including each flattened "ships/i" key.
                    downloadList = versionNow.Properties().Select(property => property.Name).ToList();
                    startDwn.Invoke(downloadList);
                } else {
                    MakeDownloadList(onLoad, versionNow, versionCache, startDwn);
                }
            });
        }

        private void MakeDownloadList(Action<string, JContainer> onLoad, JObject versionNow, JObject versionCache, 
            Action<List<string>> success)
        {
            var downloadList = new List<string>();
            foreach (var pair in versionNow)
            {
                var cachedCollection = _cache.Get(pair.Key);
                // A key missing from the stored table or with a different version is downloaded; a
                // matching version whose data is missing from the cache is downloaded too.
                if (versionCache[pair.Key] != null && versionCache[pair.Key].Equals(pair.Value)) {
                    if (cachedCollection != null) {
                        // Items served from the cache reach onLoad synchronously while the list is
                        // built, before onStart, and are not counted toward completion.
                        onLoad(pair.Key, Json.Deserialize(cachedCollection) as JContainer);
                    } else {
                        downloadList.Add(pair.Key);
                    }
                } else {
                    downloadList.Add(pair.Key);
                }
            }

            success(downloadList);
        }

        private void OnLoad(string name, string data, Action<string, JContainer> onLoad, Action onEnd)
        {
            
            // The try only covers scheduling the work; parse errors arrive through the Subscribe
            // error handler instead.
            try
            {
                Observable.Start(() =>
                {
                    return Json.Deserialize(data) as JContainer;
                }).ObserveOnMainThread().Subscribe((xs) =>
                {
                    // The raw text is cached, not the parsed object, so later runs parse it again
                    // on load.
                    _cache.Set(name, data);
                    onLoad(name, xs);
                    _downloadedCollections++;
                    // Completion follows the count alone: with three listed items, onEnd fires
                    // when the third one arrives, whatever the order.
                    if (_downloadedCollections >= _numCollections)
                    {
                        onEnd.Invoke();
                    }
                }, e => _error(e.Message));
            }
            catch (Exception e)
            {
                _error(e.Message);
            }
        }

        private void LoadAll(List<string> collections, Action<string, JContainer> onLoad, Action onEnd)
        {
            foreach (var collection in collections)
            {
                var cn = collection;
                // Contains matches every "ships/i" entry; only the first of them sends a request,
                // because LoadShipsNew sets its flag.
                if (cn.Contains("ships"))
                {
                    Action<string,string> onLoadShip = (id,data) =>
                    {
                        // The ships reply holds every ship; only those whose "ships/" + id is in
                        // the download list are cached and counted, so if only "ships/2" is stale,
                        // the other ships are ignored.
                        if (!collections.Contains("ships/"+id)) return;
                        OnLoad("ships/"+id, data, onLoad, onEnd);    
                    };
                    LoadShipsNew(onLoadShip, _error);
                }
                else
                {
                    // Each other collection is fetched from domain + "api/" + its name.
                    _connection.SendGet(_apiUrl + cn, delegate (string data) {
                        OnLoad(cn, data, onLoad, onEnd);
                    }, _error);
                }
            }
        }
        
        private void LoadShipsNew(Action<string,string> sucessCallback, Action<string> failedCallback)
        {
            if (shipsStartDownload == false)
            {
                shipsStartDownload = true;
                var succ = new Action<string>((s) =>
                {
                    Observable.Start(() =>
                    {
                        // The reply is a JSON array with one object per ship.
                        return JsonConvert.DeserializeObject<List<object>>(s);
                    }).ObserveOnMainThread().Subscribe((xs) =>
                    {
                        foreach (var rp in xs)
                        {
                            // Each ship is turned back into text on a background thread and
                            // delivered on the main thread as a one-entry id-to-text dictionary.
                            Observable.Start(() => {
                                var data =  rp as JObject;
                                var raw = data.ToString();
                                // The ship's "id" field supplies the number that is matched
                                // against the "ships/i" keys.
                                var id = data.GetValue("id").ToString();
                                return new Dictionary<string, string>() { {id,raw}};
                            }).ObserveOnMainThread()
                            .Subscribe((x) =>
                            {
                                sucessCallback(x.Keys.First(), x.Values.First());
                            });
                        }
                    }, e => failedCallback(e.Message));
                });
                var fail = new Action<string>((s) =>
                {
                    failedCallback(s);
                });

                // A failed request goes straight to failedCallback, which is the loader's _error.
                _connection.SendGet(_shipsUrl, succ, fail);
                
            }
        }
    }
}
