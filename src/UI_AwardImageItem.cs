/*
 * Award slot that adds an icon sprite plus a count object and label.
 */
using UnityEngine;

public class UI_AwardImageItem : UI_AwardBaseItem
{
    public UISprite iconSprite_;
    public GameObject numObj_;
    public UILabel numLabel_;
}
