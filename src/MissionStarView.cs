/*
 * Shows one mission star's condition text and turns the star sprite on only when that star was
 * earned.
 */
using UnityEngine;

public class MissionStarView : MonoBehaviour 
{
    public UISprite Star;
    public UILabel Label;

    public void Init(MissionData.eStarType type, int value, bool get)
    {
        Label.text = MissionData.GetStarDescription(type, value);
        Star.enabled = get;
    }
}
