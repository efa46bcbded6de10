namespace Common.Client.Controllers
{
    /// <summary>
    /// Persistent string store for the refresh token and its lifetime, the downloaded static
    /// collections and their versions. Get gives null for an absent key.
    /// </summary>
    public interface ICache
    {
        string Get(string key);
        void Set(string key, string value);
    }
}
