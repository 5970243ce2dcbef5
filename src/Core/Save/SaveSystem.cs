/*
 * Writes and reads whole game saves as one JSON document in the platform's persistent data folder.
 * A save holds the metadata, the session, world manager and tech tree objects, then arrays of
 * every tile, building and worker. Loading applies the three single objects to the instances
 * already in the scene and creates a new prefab instance for each array entry. The humanReadable
 * flag picks plain, uncompressed text or the default encryption with GZIP, and a file must be read
 * with the same flag it was written with. JSONConverter.FinalizeSaving and FinalizeLoading close
 * each pass after all objects are converted.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public static class SaveSystem
{

    private const string _saveFormatExtension = ".sav";

    public static void SaveTestFile()
    {
        SaveSystem.SaveGameToFile("test", true);
    }

    /// <summary>
    /// Uses the same name and plain-text flag as SaveTestFile, so it reads back what that method
    /// writes; the load goes through SceneLoader rather than LoadFileIntoThisScene.
    /// </summary>
    public static void LoadTestFile()
    {
        AutoSingletonBehaviour<SceneLoader>.Instance.LoadSceneFromSaveFile("test", true);
    }

    public static bool SaveFileExists(string fileName)
    {
        return System.IO.File.Exists(GetFilepath(fileName));
    }

    /// <summary>
    /// Reads only the metadata without building the full save document: it copies characters up to
    /// the end of the first nested object and closes the outer brace itself, so it depends on
    /// SaveGameToFile writing Metadata as the first field.
    /// </summary>
    public static SaveMetadata GetSaveMetadata(string fileName, bool humanReadable)
    {
        string fileContents = ObjectSerializer.FileToObject<string>(GetFilepath(fileName), humanReadable ? Encryption.Scheme.PlainText : Encryption.Scheme.Default, humanReadable ? Compression.Scheme.PlainText : Compression.Scheme.GZIP);

        StringBuilder sb = new StringBuilder();
        int scopeLevel = 0;
        for (int i = 0; i < fileContents.Length; i++)
        {
            char character = fileContents[i];

            // Spaces, newlines and tabs are dropped before the brace checks, so indentation from
            // the human-readable format never reaches the copied text.
            if (character == ' ' || character == '\n' || character == '\t')
            {
                continue;
            }
            else
            {
                sb.Append(character);
            }

            if (character == '{')
                ++scopeLevel;

            // For {"Metadata":{"a":{"b":1}},"GameSession":...} the level climbs to 1, 2 and 3,
            // drops to 2 at the inner close and to 1 at Metadata's close, where the loop stops
            // with that brace already appended.
            if (character == '}')
            {
                --scopeLevel;

                if (scopeLevel == 1)
                    break;
            }
        }
        // Closes the outer object opened by the first character, giving {"Metadata":{...}}; the
        // following comma and all later fields are never copied.
        sb.Append('}');

        JSONObject snapshotJSON = new JSONObject(sb.ToString());

        return JSONConverter.FromJSON<SaveMetadata>(snapshotJSON.GetField("Metadata"));
    }

    public static void DeleteSaveFile(string fileName)
    {
        if (SaveFileExists(fileName))
        {
            System.IO.File.Delete(GetFilepath(fileName));
        }
    }

    /// <summary>
    /// The whole document is built in memory and written once; Metadata must stay the first field
    /// because GetSaveMetadata reads only the first nested object.
    /// </summary>
    public static void SaveGameToFile(string fileName, bool humanReadable)
    {
        List<JSONField> jsonFields = new List<JSONField>();

        jsonFields.Add(JSONConverter.ToJSON("Metadata", SaveMetadata.TakeSnapshot()));
        SingletonBehaviour<UIManager>.Instance.DeselectObject();
        jsonFields.Add(new JSONObjectField("GameSession", JSONConverter.ToJSON(AutoSingletonBehaviour<GameSession>.Instance.gameObject, true, false)));
        jsonFields.Add(new JSONObjectField("Managers", JSONConverter.ToJSON(SingletonBehaviour<WorldManager>.Instance.gameObject, true, false)));
        jsonFields.Add(new JSONObjectField("TechTree", JSONConverter.ToJSON(SingletonBehaviour<TechTree>.Instance.gameObject, true, false)));
        jsonFields.Add(new JSONArrayField("Tiles", SaveTiles()));
        jsonFields.Add(new JSONArrayField("Buildings", SaveBuildings()));
        jsonFields.Add(new JSONArrayField("Workers", SaveWorkers()));

        JSONObject gameDataJSON = new JSONObject(jsonFields.ToArray());
        // Runs after every object has been converted and before the string is written to disk.
        JSONConverter.FinalizeSaving();

        ObjectSerializer.ObjectToFile(gameDataJSON.GetJSONString(humanReadable), GetFilepath(fileName), humanReadable ? Encryption.Scheme.PlainText : Encryption.Scheme.Default, humanReadable ? Compression.Scheme.PlainText : Compression.Scheme.GZIP);
        Debug.Log("Saved File: " + GetFilepath(fileName));
    }

    /// <summary>
    /// The three singleton objects are overwritten in place while tiles, buildings and workers are
    /// created anew; each cast throws InvalidCastException if a field is not of the expected JSON
    /// kind.
    /// </summary>
    public static void LoadFileIntoThisScene(string fileName, bool humanReadable)
    {
        Debug.Log("Loading File: " + GetFilepath(fileName));
        JSONObject gameDataJSON = new JSONObject(ObjectSerializer.FileToObject<string>(GetFilepath(fileName), humanReadable ? Encryption.Scheme.PlainText : Encryption.Scheme.Default, humanReadable ? Compression.Scheme.PlainText : Compression.Scheme.GZIP));

        JSONConverter.LoadGameObjectDataFromJSON(AutoSingletonBehaviour<GameSession>.Instance.gameObject, ((JSONObjectField)gameDataJSON.GetField("GameSession")).Value, true);
        JSONConverter.LoadGameObjectDataFromJSON(SingletonBehaviour<WorldManager>.Instance.gameObject, ((JSONObjectField)gameDataJSON.GetField("Managers")).Value, true);
        JSONConverter.LoadGameObjectDataFromJSON(SingletonBehaviour<TechTree>.Instance.gameObject, ((JSONObjectField)gameDataJSON.GetField("TechTree")).Value, true);
        // The managers and tech tree are restored before any tile, building or worker is created,
        // and the tutorial point is restored only after all three arrays are loaded.
        LoadTiles(((JSONArrayField)gameDataJSON.GetField("Tiles")).Elements);
        LoadBuildings(((JSONArrayField)gameDataJSON.GetField("Buildings")).Elements);
        LoadWorkers(((JSONArrayField)gameDataJSON.GetField("Workers")).Elements);
        SingletonBehaviour<TutorialManager>.Instance.RestoreTutorialPoint();

        JSONConverter.FinalizeLoading();
    }

    /// <summary>
    /// For "test" this yields persistentDataPath + "/test.sav", so callers pass bare names without
    /// the extension.
    /// </summary>
    private static string GetFilepath(string fileName)
    {
        return Application.persistentDataPath + "/" + fileName + _saveFormatExtension;
    }

    /// <summary>
    /// The first component entry of each saved object must hold a "position" string of three
    /// comma-separated numbers; for "1.5,0,-2" the prefab is placed at (1.5, 0, -2) with no
    /// rotation, and the full JSON is then applied to the new instance. float.Parse reads the
    /// numbers using the current culture.
    /// </summary>
    private static void CreateAndLoadGameObject(GameObject prefab, JSONObject jsonObject)
    {
        JSONArrayField components = ((JSONArrayField)jsonObject.GetField("Components"));
        string[] positionData = ((JSONStringField)components.Elements[0].GetField("position")).Value.Split(',');
        GameObject createdObject = GameObject.Instantiate(prefab, new Vector3(float.Parse(positionData[0]), float.Parse(positionData[1]), float.Parse(positionData[2])), Quaternion.identity);
        JSONConverter.LoadGameObjectDataFromJSON(createdObject, jsonObject, true);
    }

    private static void LoadTiles(JSONObject[] tileObjects)
    {
        for (int i = 0; i < tileObjects.Length; i++)
        {
            // The first field holds the tile type name with spaces removed before Enum.Parse, so
            // "A B" is parsed as "AB"; a name matching no TileType makes Enum.Parse throw
            // ArgumentException.
            CreateAndLoadGameObject(SingletonBehaviour<TileManager>.Instance.GetTilePrefab((TileType)System.Enum.Parse(typeof(TileType), ((string)tileObjects[i].Fields[0].GetValue()).Replace(" ", string.Empty))), tileObjects[i]);
        }

    }

    private static void LoadBuildings(JSONObject[] buildingObjects)
    {
        for (int i = 0; i < buildingObjects.Length; i++)
        {
            // The space-stripped first field is passed as a plain string to the building manager's
            // prefab lookup instead of being parsed as an enum.
            CreateAndLoadGameObject(SingletonBehaviour<BuildingManager>.Instance.GetBuildingPrefab(((string)buildingObjects[i].Fields[0].GetValue()).Replace(" ", string.Empty)), buildingObjects[i]);
        }
    }

    private static void LoadWorkers(JSONObject[] workerObjects)
    {
        for (int i = 0; i < workerObjects.Length; i++)
        {
            CreateAndLoadGameObject(SingletonBehaviour<WorkerManager>.Instance.GetWorkerPrefab(((string)workerObjects[i].Fields[0].GetValue()).Replace(" ", string.Empty)), workerObjects[i]);
        }
    }

    /// <summary>
    /// Entries follow the order of TileManager.AllTiles, and LoadTiles creates them again in that
    /// same order.
    /// </summary>
    private static JSONObject[] SaveTiles()
    {
        List<JSONObject> jsonEntries = new List<JSONObject>();

        foreach (Tile tile in SingletonBehaviour<TileManager>.Instance.AllTiles)
        {
            jsonEntries.Add(JSONConverter.ToJSON(tile.gameObject, false, false));
        }

        return jsonEntries.ToArray();
    }

    private static JSONObject[] SaveBuildings()
    {
        List<JSONObject> jsonEntries = new List<JSONObject>();

        for (int i = 0; i < SingletonBehaviour<BuildingManager>.Instance.AllBuildings.Count; i++)
        {
            jsonEntries.Add(JSONConverter.ToJSON(SingletonBehaviour<BuildingManager>.Instance.AllBuildings[i].gameObject, true, false));
        }

        return jsonEntries.ToArray();
    }

    private static JSONObject[] SaveWorkers()
    {
        List<JSONObject> jsonEntries = new List<JSONObject>();

        for (int i = 0; i < SingletonBehaviour<WorkerManager>.Instance.AllWorkers.Count; i++)
        {
            jsonEntries.Add(JSONConverter.ToJSON(SingletonBehaviour<WorkerManager>.Instance.AllWorkers[i].gameObject, false, false));
        }

        return jsonEntries.ToArray();
    }
}
