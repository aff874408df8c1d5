using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Keeps the player's settings across scenes. They are loaded from the save file when the game starts,
/// with VR_Player's defaults when there is none, and saved back when the game quits.
/// </summary>
public class GameSettings : MonoBehaviour
{
    public static GameSettings instance;

    public SaveData saveData;
    public bool justLoaded;

    [SerializeField] string saveFileName = "settings";

    public string CurrentScene => SceneManager.GetActiveScene().name;

    private void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        saveData = SaveSystem.LoadGame(saveFileName);
        if (saveData == null)
        {
            // VR_Player's own defaults.
            saveData = new SaveData(CurrentScene, 2.5f, 2.5f, MovementType.Artificial, RotationType.Smooth);
        }
        justLoaded = true;
    }

    private void OnApplicationQuit()
    {
        saveData.currentLevel = CurrentScene;
        SaveSystem.SaveGame(saveData, saveFileName);
    }

    public float GetMoveSpeed()
    {
        return saveData.moveSpeed;
    }

    public void SetMoveSpeed(float speed)
    {
        saveData.moveSpeed = speed;
        if (VR_Player.instance)
        {
            VR_Player.instance.moveSpeed = speed;
        }
    }

    public float GetRotateSpeed()
    {
        return saveData.rotateSpeed;
    }

    public void SetRotateSpeed(float speed)
    {
        saveData.rotateSpeed = speed;
        if (VR_Player.instance)
        {
            VR_Player.instance.rotationSpeed = speed;
        }
    }
}
