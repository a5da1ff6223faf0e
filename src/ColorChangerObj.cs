/*
 * Keeps one color request per user object and paints every non-null renderer in rendererList with
 * the request whose layer is lowest. When no request is left, it uses the default color.
 * AddColorSet adds or replaces a caller's request, and RemoveColorSetByUser withdraws it. Each
 * call repaints straight away.
 */
using UnityEngine;
using System.Collections.Generic;


public class ColorChangerObj {

	protected bool isDebug = false;
	public Color currentColor;
	public Color defaultColor;

	//登録済みの色セット
	public List<ColorSet> colorSets = new List<ColorSet>();

	//ターゲット候補
	public List<Renderer> rendererList = new List<Renderer>();

	public ColorChangerObj(Color defaultColorSet){
		this.defaultColor = defaultColorSet;
		currentColor = defaultColor;

	}

	protected void log(object log){
		if (isDebug) {
			Debug.Log (log);
		}
	}

	//色セットの追加　すでにあれば色を上書きする
	public void AddColorSet(Color color, int layer, object user){

		var isFound = false;
		foreach (var c in colorSets) {
			log ("[ColorChangerObj] : colorSet user : " + c.user);

			// Users are matched by reference, so a user holds at most one set, and a second call
			// replaces its color and layer.
			if (c.user == user) {
				//上書き
				colorSets [colorSets.IndexOf (c)] = new ColorSet(color, layer,user);
				isFound = true;
				break;
			}
		}

		if (!isFound) {
			//新規
			var c = new ColorSet(color, layer, user);
			colorSets.Add (c);       
		}
		// Sorting by ascending layer puts the lowest layer at index 0, which is the one
		// changeColor shows. With layers 3 and 1, the layer-1 color wins.
		colorSets.Sort ();
		changeColor ();
	}

	public void RemoveColorSetByUser(object user){

		foreach (var c in colorSets) {
			log ("[ColorChangerObj] : colorSet user : " + c.user + " == " + user);
			if (c.user == user) {
				colorSets.Remove (c);    
				break;
			}
        }
			
		changeColor ();
	}

	private void changeColor(){
        if (colorSets.Count == 0)
        {
            currentColor = defaultColor;
        }
        else {
			currentColor = colorSets [0].color;
		}

		foreach (var r in rendererList) {
            if (r != null)
            {
                r.material.color = currentColor;
            }

		}
	}
}

//色セット
public class ColorSet : System.IComparable {

	public Color color;
	public int layer;

	public object user;

	public ColorSet(Color setColor, int setLayer, object setUser){
		color = setColor;
		layer = setLayer;
		user = setUser;
	}
		

	#region IComparable implementation

	public int CompareTo (object obj)
	{
		return layer.CompareTo(((ColorSet)obj).layer);
	}

	#endregion
}
