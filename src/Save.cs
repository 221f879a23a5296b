/*
 * Keeps a Data object alive across scene loads and reads and writes it as JSON in Save.json under
 * the streaming assets folder. Start loads it once, and swapLang cycles the language index and
 * saves at once.
 */
using System.IO;
using UnityEngine;




public class Save : MonoBehaviour
{
    public Data data;
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        LoadData();
    }
    [ContextMenu("load")]
    public void LoadData()
    {
        // File.ReadAllText throws if Save.json does not exist.
        data = JsonUtility.FromJson<Data>(File.ReadAllText(Application.streamingAssetsPath + "/Save.json"));
    }

    [ContextMenu("save")]
    public void SaveData()
    {
        File.WriteAllText(Application.streamingAssetsPath + "/Save.json", JsonUtility.ToJson(data));
    }

    public void swapLang()
    {
        // language runs from 0 to maxLang inclusive; e.g. with maxLang 1 it cycles 0, 1, 0.
        if (data.language < data.maxLang)
        {
            data.language ++;
        }
        else
        {
            data.language = 0;
        }
        SaveData();
    }

}

/// <summary>
/// JSON-serializable save contents.
/// </summary>
[System.Serializable]
public class Data
{
    public int language;
    public int maxLang;
}
