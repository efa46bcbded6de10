using System;
using System.Collections.Generic;
using System.Linq;
using Common.Client.Controllers;
using Common.Client.Extension;
using Common.Client.Serializers;
using Common.Models;
using Common.Models.Data;
using Common.Models.Results;
using Newtonsoft.Json.Linq;
using SailShips;
using Warship.Models.Data.Levels;
using Warship.Models.State;

namespace Common.Client.Data
{
    // Клиентский объект самого игрока для получения и изменения данных
    public class PlayerData : IPlayerData
    {
        /// <summary>
        /// Last level the player was told about; HandleExperience compares new levels against it.
        /// </summary>
        private int _level;
        // Сырые данные игрока в формате JSON
        private JObject _player;
        // Объект игрока, сериализованный из JSON
        private Player _playerRoot;
        // Информация об игроке, кэшированная по элементам
        private readonly Dictionary<string, object> _cache = new Dictionary<string, object>();
        // Клиент к серверу
        private readonly ApiController _api;
        // Информация об авторизации на текущем сервере
        private readonly IAuthController _auth;
        // Общие статические данные
        private LevelsData _levels;

        // JSON-сериализованный объект игрока. Состояние кэшируется
        public Player Player {
            // Built lazily and reset to null whenever _player changes, so it always reflects the
            // current JSON.
            get {
                // Если в кэше этот объект есть, ничего не делаем и возвращаем кэшированный объект
                if (_playerRoot != null) {
                    return _playerRoot;
                }
                // Если объекта в кэше нет - десериализуем JSON-строку из _player
                _playerRoot = Json.ToObject<Player>(_player, _api.CallError);
                // The identifier is read separately from the "_id" field rather than coming from
                // deserialization.
                _playerRoot.Id = Read<string>("_id");
                return _playerRoot;
            }
        }

        /// <summary>
        /// Когда состояние игрока обновилось. Путь к этому объекту - пустая строка при перезагрузке всех данных
        /// </summary>
        public event Action<string> OnUpdate = a => { };

        /// <summary>
        /// Subscribes to ship purchase events at construction, so every instance clears its cache
        /// when a ship is bought.
        /// </summary>
        public PlayerData(ApiController api, IAuthController auth, ICommonData commonData, ITops tops)
        {
            _auth = auth;
            _api = api;
            Actions = new ActionManager(_api);
            Commands = new CommandManager(_api, Actions, ApplyTransaction);
            StaticData = commonData;
            Tops = tops;
            CheckBuyShip();
        }

        private void CheckBuyShip()
        {
            // A ship purchase may change fields that are already cached, so the whole cache is
            // dropped instead of single paths.
            App.EventsManager.Subscribe(EventLogic.BuyShip, (sender, generic) => _cache.Clear());
            App.EventsManager.Subscribe(EventLogic.BuyShipPremium, (sender, generic) => _cache.Clear());
        }

        private int GetLevel()
        {
            var experience = Read<int>("experience");
            // Level data is loaded only in SetUser; before that the level is always 0.
            if (_levels == null)
                return 0;
            return LevelsData.GetLevel(experience, _levels);
        }

        /// <summary>
        /// This constructor sets only the raw JSON. Managers, static data and level data stay
        /// unset, and the level reads as 0.
        /// </summary>
        public PlayerData(JObject data)
        {
            _player = data;
        }

        /// <summary>
        /// Raises one "level" update for each level gained. For example, with _level 3 and a
        /// computed level of 5, it fires twice, for 4 and 5. If the level goes down, no event fires
        /// and _level simply drops.
        /// </summary>
        private void HandleExperience(string path)
        {
            // Any path containing "experience" counts, including nested paths.
            if (!path.Contains("experience"))
                return;
            var currentLevel = GetLevel();
            _level += 1;
            while (_level <= currentLevel) {
                InvalidateCache("level");
                OnUpdate("level");
                _level += 1;
            }
            _level = currentLevel;
        }

        /// <summary>
        /// Failed results are ignored entirely. Each returned path goes through Update, so every
        /// path raises its own events.
        /// </summary>
        public void ApplyTransaction(TransactionResult result)
        {
            if (!result.Success)
                return;
            foreach (var res in result.Result) {
                Update(res.Key,res.Value);
            }
        }

        /// <summary>
        /// Устанавливает информацию об игроке
        /// </summary>
        public bool SetUserWithTokenAndAndroidID(string tk, string aId)
        {
            (_auth as GoogleAuthController)
                .LoginWithGTokenAndDeviceId(
                    tk, aId,
                    playerData => { SetUser(playerData as JObject); });
            return true;
        }

       
        public bool SetUser(string authData)
        {
            _auth.Login(authData,
                playerData => { SetUser(playerData as JObject); });
            return true;
        }


        /// <summary>
        /// Устанавливает информацию об игроке
        /// </summary>
        public bool SetUser(object data)
        {
            // Input that is not a JObject leaves the current state untouched.
            var playerData = data as JObject;
            if (playerData == null)
                return false;
            _player = playerData;
            _playerRoot = null;
            // Level data must be read before GetLevel, or the starting level would be 0 and every
            // later experience change would look like a level-up. The cache is cleared first so
            // that GetLevel reads the new experience.
            _levels = StaticData.Read<LevelsData>("levels");
            _cache.Clear();
            _level = GetLevel();
            // An empty path tells listeners that all data was reloaded.
            OnUpdate("");
            return true;
        }

        /// <summary>
        /// A path ending in "/flags" or "/skins" also evicts its parent entry. For example,
        /// "ships/2/flags" removes both "ships/2" and "ships/2/flags".
        /// </summary>
        private void InvalidateCache(string path)
        {
            if (path.Contains("/flags"))
            {
                var flags = path.Replace("/flags","");
                if (_cache.ContainsKey(flags))
                {
                    _cache.Remove(flags);
                }
            }

            if (path.Contains("/skins"))
            {
                var skins = path.Replace("/skins","");
                if (_cache.ContainsKey(skins))
                {
                    _cache.Remove(skins);
                }
            }
            
            if (_cache.ContainsKey(path))
            {
                _cache.Remove(path);
            }
        }
        
        public void InvalidateCacheAll()
        {
            _cache.Clear();
        }
        
        /// <summary>
        /// Читает данные о игроков для указанного пути
        /// </summary>
        public T Read<T>(string path) {
            // Values are cached per exact path string, including default results. Reading the same
            // path as a different type throws on the cast.
            if (_cache.ContainsKey(path)) {
                return (T) _cache[path];
            } else {
                var result = _player.GetField<T>(path);
                _cache.Add(path, result);
                return result;
            }
        }

        /// <summary>
        /// Replaces the whole player through SetUser, so listeners get a full reload ("") instead
        /// of a path update.
        /// </summary>
        public ITransactionResult Transaction<T>(Func<T, T> change)
        {
            var json = _player.ToObject<T>();
            SetUser(Json.FromObject(change(json)));
            return new TransactionResult(true, "Replace player");
        }

        public ITransactionResult Transaction<T>(string path, Func<T, T> change)
        {
            if (string.IsNullOrEmpty(path))
            {
                return new TransactionResult(false, "Wrong path");
            }
            var paths = path.Split('/');

            // Читаем данные со всем JSON-объекта игрока
            var json = _player.GetField<T>(paths);
            
            var obj = change(json);
            
            // A null result from the change function means the change is cancelled, and nothing is
            // written.
            if (obj == null)
            {
                return new TransactionResult(false, "Transaction failed");
            }
            
            return Update(path, obj);
        }
        
        /// <summary>
        /// Достает объекта T из объекта игрока, применяет к нему функцию и сохраняет в том же месте
        /// </summary>
        /// <returns>Обновленный объект</returns>
        public T Change<T>(string path, Func<T, T> change) {
            if (string.IsNullOrEmpty(path)) {
                return default(T);
            }
            var paths = path.Split('/');

            // Читаем данные со всем JSON-объекта игрока
            var json = _player.GetField<T>(paths);
            
            var obj = change(json);
            
            if (obj == null) {
                return default(T);
            }

            Update(path,obj);
            
            return obj;
        }

        // Обновление данных игрока, вызываем обратную связь OnUpdate
        public ITransactionResult Update<T>(string path, T newValue)
        {
            
            InvalidateCache(path);
            // Writing null returns early: the deserialized Player is reset, but no OnUpdate,
            // experience or stats events are raised.
            if (newValue == null) {
                var setFieldNull = _player.SetField(path, null);
                if (!setFieldNull)
                    return new TransactionResult(false, $"Cant Update: Cannot write null to path = {path}");
                _playerRoot = null;
                
                return new TransactionResult(true, new Dictionary<string, object>{{path, null}},"");
            }
            
            var jsonNewValue = Json.FromObject(newValue);
            
            var setField = _player.SetField(path, jsonNewValue);
            
            if (!setField) {
                return new TransactionResult(false, $"Cant Update: Cannot set new value {jsonNewValue} to path = {path}");
            }
            // The deserialized Player is reset only after a successful write, so a failed write
            // leaves it as it was.
            _playerRoot = null;
            OnUpdate?.Invoke(path);
            // Runs after OnUpdate(path), so listeners see the experience change before any "level"
            // events.
            HandleExperience(path);
            // Эвент для обновления статистики игрока
            App.EventsManager.Raise(EventLogic.PlayerStatsUpdate);

            return new TransactionResult(true, new Dictionary<string, object>{{path, jsonNewValue}},"");

        }

        public DateTime Now => DateTime.Now.ToUniversalTime();
        public CommandManager Commands { get; private set; }
        public ICommonData StaticData { get; private set; }
        public ITops Tops { get; private set; }
        public ActionManager Actions { get; private set; }
        public int Level => _level;
    }
}
