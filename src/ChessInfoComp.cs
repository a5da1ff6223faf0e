/*
 * Shows a character's info: it tints the team renderers and, polling each frame, writes the
 * piece's attack into powerText.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

//Modelのついてるオブジェクトにつける。

public class ChessInfoComp : MonoBehaviour
{
    public CharacterObj chess;

    private int lastPower;

    public Text powerText;
    public List<Renderer> teamColorRendererList;

    public UI_CharacterData ui_Data;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        autoSetPower();
    }


    public void Init(CharacterObj chess)
    {
        this.chess = chess;

        if (ui_Data != null)
        {
            ui_Data.chess = chess;
        }

    }

    /// <summary>
    /// Renderer.material gives each renderer its own material instance, so the tint affects only
    /// this piece.
    /// </summary>
    public void SetColor(Color color)
    {
        foreach (Renderer item in teamColorRendererList)
        {
            item.material.color = color;
        }
    }

    //======================================

    private void autoSetPower()
    {
        if (chess.atk == lastPower)
        { return; }

        // atk is cast to int, which truncates it toward zero. For example, 3.9 shows as "3".
        powerText.text = ((int)chess.atk).ToString();
    }



}
