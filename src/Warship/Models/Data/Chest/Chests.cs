/*
 * Maps a string key to each chest's data.
 */
using System.Collections.Generic;

namespace Warship.Models.Data.Chest
{
    public class Chests : Dictionary<string, ChestData> { }
}
