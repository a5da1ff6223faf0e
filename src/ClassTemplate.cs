using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Class 類別模板
/// </summary>
public class ClassTemplate : MonoBehaviour {
    //========================== Unity ==========================
    // Use this for initialization
    void Start () {
        
    }
    // Update is called once per frame
    void Update () {
        
    }
}
