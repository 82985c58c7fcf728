/*
 * Contract that maps a given file name to a local file path string.
 */
namespace TelvoRio.Interfaces
{
    public interface ILocalFileHelper
    {
        string GetLocalFilePath(string filename);
    }
}
