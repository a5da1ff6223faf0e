using UnityEngine;

/// <summary>
/// 關卡控制 : kept across level loads. Builds a level once the scene change has happened: the
/// battle camera rig, then the level script Resources "Level/&lt;name&gt;" read by ProcessManager.
/// </summary>
public class LevelCtrl : MonoBehaviour {

    private static LevelCtrl instance;

    public string levelName;
    private bool isWaitingLoad;

    public static LevelCtrl GetInstance() {
        if (instance == null) {
            instance = new GameObject("LevelCtrl").AddComponent<LevelCtrl>();
            DontDestroyOnLoad(instance.gameObject);
        }
        return instance;
    }

    public static void Load(string name) {
        GetInstance().PrepareLoadLevel(name);
        Application.LoadLevel("Loading");
        GetInstance().LoadLevel();
    }

    public static void Reload() {
        Load(GetInstance().levelName);
    }

    public void PrepareLoadLevel(string name) {
        levelName = name;
    }

    public void LoadLevel() {
        if (Application.isLoadingLevel) {
            isWaitingLoad = true;
            return;
        }
        buildLevel();
    }

    void OnLevelWasLoaded(int level) {
        if (isWaitingLoad) {
            isWaitingLoad = false;
            buildLevel();
        }
    }

    private void buildLevel() {
        GameObject cameraObj = Instantiate((GameObject)Resources.Load("Prefab/Camera"));
        cameraObj.name = "Camera";
        TextAsset level = (TextAsset)Resources.Load("Level/" + levelName);
        ProcessManager.GetInstance().ReadJson(level.text);
    }
}
