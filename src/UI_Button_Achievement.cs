/*
 * Opens the achievement panel and sorts its items on click, and each frame shows the
 * new-achievement badge with its count, hiding it when the count is zero or below.
 */
using UnityEngine;

public class UI_Button_Achievement : MonoBehaviour
{
    private void OnClick()
    {
        UIManager.Instance.AchievementPanel.Show();
        AchievementManager.Instance.SortAchieveUIItem();
    }

    private void Update()
    {
        int uniqueNumber = UIManager.Instance.achievementButtonEffect.UniqueNumber;
        if (uniqueNumber <= 0)
        {
            UIManager.Instance.newAchievementNumberObj.SetActive(false);
        }
        else
        {
            UIManager.Instance.newAchievementNumberObj.SetActive(true);
            UIManager.Instance.newAchievementNumberLabel.text = uniqueNumber.ToString();
        }
    }


}
