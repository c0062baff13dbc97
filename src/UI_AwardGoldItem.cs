/*
 * Award slot that adds one label to the inherited mask behavior.
 */
using UnityEngine;

public class UI_AwardGoldItem : UI_AwardBaseItem
{
    public UILabel valueLabel_;
}
