/// <summary>
/// Writes a string to one fixed file path, replacing anything the file held before.
/// </summary>
public class FileDataStorage : IDataStorage
{
    private readonly string _filePath;

    public FileDataStorage(string filePath)
    {
        _filePath = filePath;
    }

    public void SaveData(string data)
    {
        File.WriteAllText(_filePath, data);
    }
}
