using System.IO;

namespace GameLogic
{
    /// <summary>
    /// Reads config streams by name and reads and writes named profile streams.
    /// </summary>
    public interface IIOService
    {
        MemoryStream GetConfigByName(string name);

        MemoryStream GetProfile(string sessionName);

        void SaveProfile(MemoryStream fs, string sessionName);
    }
}
