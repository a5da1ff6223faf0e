using UnityEngine;

public class AIDirectorObj : MonoBehaviour {
    public AIDirectStatus status;
    public TeamObj team;

    public void PlayTeam() {
    }
}
