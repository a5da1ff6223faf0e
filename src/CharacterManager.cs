/*
 * Pools character objects by prefab name. ReUse hands out a queued instance reset to full hp and
 * ap, or creates a new one through ChessFactory, and records its id as in use. When the character
 * raises onDeactive, a one-shot handler returns it to its pool through Recovery.
 */
using UnityEngine;
using System.Collections;
using Util;
using System.Collections.Generic;
using System;


/*
 *  角色 的物件池
 */
public class CharacterManager : MonoBehaviour {

    public static CharacterManager instance;
    Dictionary<string, Queue<CharacterObj>> poolDict = new Dictionary<string, Queue<CharacterObj>>();
    /// <summary>
    /// Maps each in-use id to its prefab name so that Recovery knows which queue to return the
    /// object to.
    /// </summary>
    Dictionary<string, string> iDPrefabDict = new Dictionary<string, string>();

    public static CharacterManager GetInstance()
    {
        if (instance == null)
        {
            GameObject obj = new GameObject("CharacterManager");
            instance = obj.AddComponent<CharacterManager>();
        }
        return instance;
    }


    public CharacterObj ReUse(string id, string prefabName, DictSO overrideDict)
    {
        

        if (!poolDict.ContainsKey(prefabName))
        {
            poolDict.Add(prefabName, new Queue<CharacterObj>());
        }

        Queue<CharacterObj> queue = poolDict[prefabName];

        CharacterObj chess;
        if (queue.Count > 0)
        {
            // reUse Chess
            chess = queue.Dequeue();
            chess.gameObject.name = id;

            chess.id = id;
            chess.hp = chess.hpMax;
            chess.ap = chess.apMax;

            chess.OverrideAttribute(overrideDict);
        }
        else
        {

            // new Chess
            chess = ChessFactory.CreateCharacter(id, prefabName, overrideDict);

            if (chess == null)
            {
                return null;
            }
        }

        // Declared null first so the lambda can refer to itself and unsubscribe after a single
        // call.
        Action onDeactive = null;       // 取消事件用的 action

        onDeactive = () => {

            chess.onDeactive -= onDeactive;
            this.Recovery(chess);

        };

        chess.onDeactive += onDeactive;


        //表明這個ChessObj 已使用
        iDPrefabDict.Add(id, prefabName);

        return chess;
    }

    public void Recovery(CharacterObj chess)
    {

        // Keyed by the GameObject name, which both creation paths set to the id; an unknown name,
        // including a second Recovery of the same object, is ignored.
        string id = chess.gameObject.name;

        if (!iDPrefabDict.ContainsKey(id))
        {
            return;
        }

        string prefabName = iDPrefabDict[id];
        iDPrefabDict.Remove(id);

        poolDict[prefabName].Enqueue(chess);
        chess.id = "(unUse)";
        chess.gameObject.name = "(unUse)";
    }

}
