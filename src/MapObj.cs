using UnityEngine;

/// <summary>
/// 地圖格 : one tile of the board, at its grid point, holding at most one piece. Its tint comes from
/// the colour sets of its users over the tile's own colour.
/// </summary>
public class MapObj : MonoBehaviour {

    public Vector2 position;
    public ChessObj chess;

    private ColorChangerObj colorChanger;

    public void AddChess(ChessObj chess) {
        this.chess = chess;
    }

    public void RemoveChess(ChessObj chess) {
        if (this.chess == chess) {
            this.chess = null;
        }
    }

    public void AddColorSet(Color color, int layer, object user) {
        getColorChanger().AddColorSet(color, layer, user);
    }

    public void RemoveColorSetByUser(object user) {
        getColorChanger().RemoveColorSetByUser(user);
    }

    public void Remove() {
        Destroy(gameObject);
    }

    private ColorChangerObj getColorChanger() {
        if (colorChanger == null) {
            Renderer[] renderers = gameObject.GetComponentsInChildren<Renderer>();
            colorChanger = new ColorChangerObj(renderers[0].material.color);
            colorChanger.rendererList.AddRange(renderers);
        }
        return colorChanger;
    }
}
