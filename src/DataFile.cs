/*
 * Holds data as JSON in a file. The constructor fixes the file's path under persistentDataPath,
 * then loads the file if it exists or starts from new T(). Save creates the folder and overwrites
 * the file with the current Data. The two subclasses fix the file names for save data and
 * statistics.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Data kept as JSON in a file of Application.persistentDataPath, loaded when made.
/// </summary>
public class DataFile<T> where T : new()
{
  public T Data;
  private readonly string path;

  protected DataFile(string fileName)
  {
    // The path is fixed here, so a later change to persistentDataPath does not move this file.
    this.path = Path.Combine(Application.persistentDataPath, fileName);
    this.Data = File.Exists(this.path) ? JsonUtility.FromJson<T>(File.ReadAllText(this.path)) : new T();
  }

  public void Save()
  {
    Directory.CreateDirectory(Application.persistentDataPath);
    File.WriteAllText(this.path, JsonUtility.ToJson(this.Data));
  }
}

public class SaveDataFile : DataFile<SaveData>
{
  public SaveDataFile() : base("save.json")
  {
  }
}

public class StatisticDataFile : DataFile<StatData>
{
  public StatisticDataFile() : base("statistics.json")
  {
  }
}
