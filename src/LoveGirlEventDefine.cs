/// <summary>
/// Declares only public string constants, grouped under numbered headings, that name events and the
/// short values that go with some of them, such as show, click and finish. Because the members are
/// const, their values are compiled into every place that uses them, so changing one means
/// rebuilding those callers. Some values hold characters beyond the name, such as a leading space
/// or a trailing '#', and callers receive them exactly as written.
/// </summary>
public class LoveGirlEventDefine
{
	/* 1 分享 */
	public const string click_share = "click_share";

	/* 2 恢复存档 */
	public const string recovery_archive = "recovery_archive";

	/* 3 登陆游戏第几关 */
	public const string login_level = "login_level";

	/* 4 去约会 */
	public const string go_dating = "go_dating";

	/* 5 去聊天 */
	public const string go_chat = " go_chat";
	public const string go_chat_time = " go_chat_time";

	/* 6 玩游戏 */
	public const string play_game = "play_game";

	/* 7 互动 */
	public const string interactive = "interactive";

	/* 8 功能 */
	public const string function = "function";

	/// <summary>
	/// Sub-values under the function heading; unlike the first-charge and peach tree sub-values,
	/// each repeats the function_ prefix inside its text.
	/// </summary>
	public const string function_profile = "function_profile";
	public const string function_settings = "function_settings";
	public const string function_update = "function_update";
	public const string function_order = "function_order";
	public const string function_ranking = "function_ranking";
	public const string function_feedback = "function_feedback";

	public const string function_return_to_start = "function_return_to_start";

	/* 9 购买物品 */
	public const string buy_goods = "buy_goods";

	/* 购买物品 - 购买桃树金币 */
	public const string buy_goods_gold = "gold";
	public const string buy_goods_diamond = "diamond";

	/* 购买桃树金币 - 桃树最高得到多少金币 */
	public const string buy_goods_gold_peachtree = "buy_goods_gold_peachtree#";

	/* 10 衣服 */
	public const string clothes = "clothes";

	/* 11 充值 */
	public const string click_charge = "click_charge";

	/* 12 获取行动力 */
	public const string click_get_actionpoint = "click_get_actionpoint";

	/* 13 首冲 */
	public const string first_charge = "first_charge";
	/// <summary>
	/// These texts are generic, so only the event they are paired with tells one use of show or
	/// click from another.
	/// </summary>
	public const string first_charge_show = "show";
	public const string first_charge_click = "click";
	public const string first_charge_finish = "finish";

	/* 14 桃树 */
	public const string peach_tree = "peach_tree";
	public const string fertilize = "fertilize";
	public const string watering = "watering";

	/* 15 许愿池 */
	public const string hope_pool = " hope_pool";
	public const string hope_pool_free = " free";

	/* 16 下载收益 */
	public const string download = "download";

	/* 16 礼包 */
	public const string pack = "pack";

	/* 17 碎片 */
	public const string fragment = "fragment";
}
