using Common.Models.Data;

namespace Common.Client.Data
{
    /// <summary>
    /// The player's leaderboards; they are read through ApiController.GetTop.
    /// </summary>
    public class Tops : ITops
    {
    }
}
