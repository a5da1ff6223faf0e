/*
 * Drives a menu through this object's Animator parameters "page", "isShow" and "isLoad", and loads
 * levels named in the level array. Both LoadLevel and callLoad pick the level from the page of
 * anotherOne's Animator, not this one's.
 */
using UnityEngine;

public class AnimatorSet : MonoBehaviour {

	private Animator anim;

    public GameObject anotherOne;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public string[] level;

	public void LoadLevel(){
        // The index is that page plus one, so page 0 selects level[1]; a null or empty entry
        // leaves isLoad unset.
        int l = anotherOne.GetComponent<Animator>().GetInteger("page") + 1;
        if ((level[l] == null) || (level[l] == string.Empty))
            return;
        anim.SetBool("isLoad", true);
    }

    public void setIsLoadFalse() {
        anim.SetBool("isLoad", false);
    }

    public void callLoad() {
        int l = anotherOne.GetComponent<Animator>().GetInteger("page") + 1;
        if (level[l] != null)
        {
            // Hands the level name to LevelCtrl before the "Loading" scene is requested.
            LevelCtrl.GetInstance().PrepareLoadLevel(level[l]);
            Debug.Log("Loading" + level[l]);
            Application.LoadLevel("Loading");
            LevelCtrl.GetInstance().LoadLevel();
        }
    }

	public void setPage(int i){
		anim.SetInteger ("page", i);
	}

	public void pagePlus(){
		// Page stays within 0 to 2, so stepping past 2 keeps it at 2.
		anim.SetInteger ("page", Mathf.Clamp(anim.GetInteger("page") + 1, 0, 2));
        // Landing on page 0 also hides anotherOne through its isShow parameter.
        if ((anim.GetInteger("page") == 0)&&(anotherOne!=null))
            anotherOne.GetComponent<Animator>().SetBool("isShow", false);
    }

	public void pageReduce(){
		anim.SetInteger ("page", Mathf.Clamp(anim.GetInteger("page") - 1, 0, 2));
        if ((anim.GetInteger("page") == 0) && (anotherOne != null))
            anotherOne.GetComponent<Animator>().SetBool("isShow", false);
    }

    public void setIsShow(bool _is) {
        anim.SetBool("isShow", _is);
        
    }


}
