/// <summary>
/// 首充激活 (consume activation) panel, prefab "ConsumePanel".
/// </summary>
public class UI_ConsumePanel : UI_PanelBase
{
}
