/*
 * Holds the top bar's slider and score label. The result close button records time statistics,
 * then loads MainScene_Dynamic.
 */
using UnityEngine;

public class SmallGame_TopBar : MonoBehaviour
{
    public UISlider timeSlider;
    public UILabel scoreLabel;

    void OnCloseButton()
    {

    }
}

public class SmallGame_ResultPanel_CloseBtn : MonoBehaviour
{
    void OnClick()
    {
        StatisticEvent_SmallGameUtil.SendStatisticEvent_Time(); 
        Player.Instance.JumpToScene("MainScene_Dynamic");
    }
}
