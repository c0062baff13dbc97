/// <summary>
/// One talk-type code, 1, kept as a plain int constant.
/// </summary>
public class Talk_ManActive_Config_enum
{
    public const int type_xianliao = 1;  //闲聊
}
