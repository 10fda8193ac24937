/*
 * Contract that turns a file name into a full file path.
 */
namespace Mobile.Interfaces.Files
{
    interface IFileService
    {
        string GetFullFilePath(string fileName);
    }
}
