/// <summary>
/// Tabs of the lock panel, from 0; the lock type shown on a tab is value + 1.
/// </summary>
public enum LOCK_Panel_Type
{
    TYPE_CATEGORIE = 0,     //视频
    TYPE_PIC,               //图片
    TYPE_TALK,              //动作
}
