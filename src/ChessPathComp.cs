/*
 * Empty component referenced by CharacterObj's pathComp. It defines no behavior.
 */
using UnityEngine;

public class ChessPathComp : MonoBehaviour
{
    
}
