/// <summary>
/// Talk-type codes 1 to 3, as plain int constants without an enum.
/// </summary>
public class Talk_GirlActive_Config_enum
{
    public const int type_tanqingshuoai = 1;  //谈情说爱
    public const int type_wenhuashenghuo = 2;  //文化生活
    public const int type_youmogaoxiao = 3;  //幽默搞笑

}
