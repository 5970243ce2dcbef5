using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : AutoSingletonBehaviour<SceneLoader>
{
	public const string MENU_SCENE = "Menu";
	public const string GAME_SCENE = "Game";

	private bool _isCurrentlyLoading;

	/// <summary>
	/// True while a saved game is being recreated: objects created then must not initialise themselves as new.
	/// </summary>
	public bool IsCurrentlyLoading { get { return _isCurrentlyLoading; } }

	public void StartNewWorld()
	{
		// A null save file name means no save is loaded, and the session is marked as a new game.
		StartCoroutine(ChangeScene(GAME_SCENE, null, false));
	}

	public void LoadSceneFromSaveFile(string fileName, bool humanReadable)
	{
		if (MenuScene.HasInstance)
			MenuScene.Instance.FadeMusicOut();

		StartCoroutine(ChangeScene(GAME_SCENE, fileName, humanReadable));
	}

	public void GoToMainMenu()
	{
		StartCoroutine(ChangeScene(MENU_SCENE, null, false));
	}

	/// <summary>
	/// Order matters: fade to black, set up the session, load the scene, swap in the saved world if
	/// there is one, then fade back in.
	/// </summary>
	private IEnumerator ChangeScene(string sceneName, string saveFileName, bool humanReadable)
	{
		bool loadingSave = saveFileName != null;

		// The fade runs on game time, which stands still while a menu shows over the game
		GameSession.Instance.SetGameSpeed(GameSpeed.Normal);
		MenuManager.Instance.HideMenu();
		yield return MenuManager.Instance.FadeToBlack();

		if (sceneName == GAME_SCENE)
			GameSession.Instance.IsNewGame = !loadingSave;
		// The game scene's Start methods read the session (mode, tutorial), so it is restored before the scene loads
		if (loadingSave)
			RestoreGameSession(saveFileName, humanReadable);

		// Game.Exists is false from the load call until one frame later, when the new scene's
		// objects have started.
		Game.Exists = false;
		SceneManager.LoadScene(sceneName);
		yield return null;
		Game.Exists = true;

		if (loadingSave)
		{
			// All Start methods of the new scene have run: replace its starting island with the saved world
			_isCurrentlyLoading = true;
			foreach (Worker worker in WorkerManager.Instance.AllWorkers)
				Destroy(worker.gameObject);
			foreach (Building building in BuildingManager.Instance.AllBuildings)
				Destroy(building.gameObject);
			foreach (Tile tile in TileManager.Instance.AllTiles)
				Destroy(tile.gameObject);
			// Destroy takes effect at the end of the frame, so wait one frame to keep the old
			// objects apart from the loaded ones.
			yield return null;

			SaveSystem.LoadFileIntoThisScene(saveFileName, humanReadable);
			// Objects created by the load check IsCurrentlyLoading in their Start, next frame
			yield return null;
			_isCurrentlyLoading = false;
		}

		yield return MenuManager.Instance.FadeFromBlack();
	}

	private static void RestoreGameSession(string fileName, bool humanReadable)
	{
		// Saves live at persistentDataPath/<fileName>.sav; human-readable files are neither
		// encrypted nor compressed.
		string path = Application.persistentDataPath + "/" + fileName + ".sav";
		JSONObject gameData = new JSONObject(ObjectSerializer.FileToObject<string>(path, humanReadable ? Encryption.Scheme.PlainText : Encryption.Scheme.Default, humanReadable ? Compression.Scheme.PlainText : Compression.Scheme.GZIP));
		JSONConverter.LoadGameObjectDataFromJSON(GameSession.Instance.gameObject, ((JSONObjectField)gameData.GetField("GameSession")).Value, true);
	}
}
