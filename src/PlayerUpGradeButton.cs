/*
 * One ability slot on the upgrade page. It loads its saved level at start, raises the level by one
 * on request, saves it back to PlayerData, and shows it as up to ten lit bar segments.
 */
using System;

using UnityEngine;

using Enums = AlviNia.Enums;
using Strings = AlviNia.Strings;
using eCurrency = AlviNia.Enums.eCurrency;

public class PlayerUpGradeButton : MonoBehaviour
{
    public int level;
    public UIButton button;
    public PlayerUpGradeManager.Type type;
    public UISprite[] bar = new UISprite[10];

    void Start()
    {
        level = PlayerData.Instance.GetPlayerPartLevel(type);
        UpdataBar();
    }

    void Update()
    {

    }

    public void AddLevel()
    {
        if (level < 10)
        {
            level++;
            PlayerData.Instance.SetPlayerPartLevel(type, level);
            UpdataBar();
        }

    }

    private void UpdataBar()
    {
        for (int i = 0; i < 10; i++)
        {
            // Segments below the level are shown; for example, level 4 lights bar[0] to bar[3].
            if (i < level)
            {
                bar[i].enabled =  true;
            }
            else
            {
                bar[i].enabled = false;
            }
        }
    }
}
