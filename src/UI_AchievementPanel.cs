/*
 * Shows and hides the achievement panel together with its separate scroll object. On hide it
 * unloads both prefabs, so the next AchievementPanel read reloads them and rebuilds the items.
 */
using UnityEngine;

public class UI_AchievementPanel : UI_PanelBase
{
    public GameObject scrollAchievement;
    public Transform itemGrid;

	public override void Show(bool fade)
    {
        // The active check keeps the z offset from being applied twice; Hide reverses it.
        if (gameObject.activeSelf == true)
        {
            return;
        }

        base.Show(fade);
        scrollAchievement.SetActive(true);
        scrollAchievement.transform.localPosition -= new Vector3(0, 0, 11);
        FadeIn(scrollAchievement);

        AchievementManager.Instance.RefreshUI_Achievement();
    }

    public override void Hide()
    {
        if (gameObject.activeSelf == false)
        {
            return;
        }

        base.Hide();
        scrollAchievement.SetActive(false);
        scrollAchievement.transform.localPosition += new Vector3(0, 0, 11);

        DynamicUIManager.Instance.UnLoadPrefab("UI_AchievementPanel");
        DynamicUIManager.Instance.UnLoadPrefab("UI_Scroll_Achievement");
    }
}
