/// <summary>
/// Tutorial event ids and the curEventStateOne_ values of HelpConfig rows that handlers test.
/// </summary>
public class HelpConfig_enum
{
	public const int GameEvent10_First_Dating_start = 10;		//事件10，功能界面第一次点返回
	public const int EventStateOne_Event44_LittleGold = 3;		//事件44，点金币（小）
	public const int EventStateOne_Event45_LittleActionValue = 4;	//事件45，点行动值（小）
}
