/*
 * Instantiates character or box prefabs from Resources under "Prefab/Chess/", setting both the
 * GameObject name and the component id to the given id; both methods return null when the prefab
 * is missing.
 */
using UnityEngine;
using Util;

/*
 *  角色 的工廠
 */
public class ChessFactory : MonoBehaviour {

    // Use this for initialization
    void Start () {
	
	}

    // Update is called once per frame
    void Update () {
	
	}

    public static CharacterObj CreateCharacter(string id, string prefabName, DictSO overrideDict)
    {
        GameObject chessPrefab = (GameObject)Resources.Load("Prefab/Chess/" + prefabName);
        if (chessPrefab == null)
        {
            return null;
        }

        GameObject chessGameObj = Instantiate(chessPrefab);
        chessGameObj.transform.name = id;


        // The prefab must carry a CharacterObj, whose attributes overrideDict then adjusts.
        CharacterObj chess = chessGameObj.GetComponent<CharacterObj>();
		chess.id = id;
        chess.OverrideAttribute(overrideDict);

        return chess;
    }
    public static BoxObj CreateBox(string id, string prefabName, DictSO overrideDict)
    {
        GameObject chessPrefab = (GameObject)Resources.Load("Prefab/Chess/" + prefabName);
        if (chessPrefab == null)
        {
            return null;
        }

        GameObject chessGameObj = Instantiate(chessPrefab);
        chessGameObj.transform.name = id;


        BoxObj chess = chessGameObj.GetComponent<BoxObj>();
        chess.id = id;

        return chess;
    }


}
