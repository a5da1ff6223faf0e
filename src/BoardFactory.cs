/*
 * Builds a board GameObject, rotated 330 degrees about Y, out of tiles instantiated from the
 * MapPrefab resource. The tiles cover either every grid coordinate in an inclusive rectangle or an
 * explicit list of coordinates. Each tile is named "x,y", parented to the board and placed by the
 * same staggered formula. It is then given its grid position and registered with the BoardObj
 * through AddMap. Both methods return null when the prefab cannot be loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using Util;

public class BoardFactory : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

    /*
     * create board obj by x,y for each.
     * 
     * min / max => x , y
     *  x => col
     *  y => row
     */
    public static BoardObj CreateBoardBySize(Vector2 min, Vector2 max) {

        GameObject boardGameObj = new GameObject("Board");
        BoardObj boardObj = boardGameObj.AddComponent<BoardObj>();
        boardGameObj.transform.localRotation = Quaternion.Euler(0, 330, 0);

        GameObject mapPrefab = (GameObject)Resources.Load("Prefab/Board/MapPrefab");
        if (mapPrefab == null) {
            Debug.Log("load fail");
            return null;
        }

        // Both bounds are inclusive and step by 1: min (0,0) and max (2,1) give x 0..2 and y 0..1,
        // six tiles.
        for (float i = min.x; i <= max.x; i++) {
            for (float j = min.y; j <= max.y; j++) {

                GameObject mapGameObj = createMapGameObj(mapPrefab);
                if (mapGameObj == null) {
                    continue;
                }

                mapGameObj.transform.name =  i + "," + j;
                mapGameObj.transform.parent= (boardGameObj.transform);

                float ROW_SPACING = 1.74f; // y、z 座標中點 T,  z=2T
                // Columns sit 1.5 apart in x and rows 1.74 apart in z, and each column shifts down
                // by half a row: (0,1) lands at (0,0,1.74) and (1,0) at (1.5,0,-0.87).
                mapGameObj.transform.localPosition = (new Vector3(i * 1.5f, 0, (j * ROW_SPACING) - (i * (ROW_SPACING / 2))));

                // The prefab must carry a MapObj; map.position keeps the grid coordinates,
                // separate from the local world position set above.
                MapObj map = mapGameObj.GetComponent<MapObj>();
                map.position = new Vector2(i, j);

                boardObj.AddMap(map);
            }
        }
        return boardObj;
    }

    public static BoardObj CreateBoardByList(List<Vector2> mapList)
    {

        GameObject boardGameObj = new GameObject("Board");
        BoardObj boardObj = boardGameObj.AddComponent<BoardObj>();
        boardGameObj.transform.localRotation = Quaternion.Euler(0, 330, 0);

        GameObject mapPrefab = (GameObject)Resources.Load("Prefab/Board/MapPrefab");
        if (mapPrefab == null)
        {
            Debug.Log("load fail");
            return null;
        }



        // Duplicate coordinates in mapList are not filtered, so each entry yields its own tile.
        foreach (var v in mapList)
        {
            GameObject mapGameObj = createMapGameObj(mapPrefab);
            if (mapGameObj == null)
            {
                continue;
            }
            

            mapGameObj.transform.name = v.x + "," + v.y;
            mapGameObj.transform.parent = (boardGameObj.transform);
            

            float ROW_SPACING = 1.74f; // y、z 座標中點 T,  z=2T
            mapGameObj.transform.localPosition = (new Vector3(v.x * 1.5f, 0, (v.y * ROW_SPACING) - (v.x * (ROW_SPACING / 2))));

            MapObj map = mapGameObj.GetComponent<MapObj>();
            map.position = new Vector2(v.x, v.y);

            boardObj.AddMap(map);
        }


        return boardObj;
    }

    private static GameObject createMapGameObj(GameObject mapPrefab) {
        GameObject mapGameObj = Instantiate(mapPrefab);
        // Every tile gets the "map" tag.
        mapGameObj.tag = "map";
        return mapGameObj;
    }


}
