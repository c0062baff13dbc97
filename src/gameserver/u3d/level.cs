using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using System.Text;

namespace gameserver.u3d
{
    /// <summary>
    /// Stands in for the game's server: the level-up diamond bonus (level!gainBonus) as
    /// RequestLevelGainBonus parses it. Each LevelUpAwardConfig level up to the one asked is paid once:
    /// its diamonds (levelbonus), and its extra diamonds (chargebonus) once the player has recharged
    /// (order!isFirst answers false). Both go onto the balance. SecurityPrefs: "&lt;app&gt;_level_bonus" and
    /// "&lt;app&gt;_level_chargebonus", the highest level paid of each.
    /// </summary>
    public class level
    {
        //level!gainBonus.jsp?level=<等级>
        //返回值：{"success":true,"result":{"levelbonus":<钻石>,"chargebonus":<充值用户额外钻石>}}
        public static Byte[] gainBonus(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            String appname = VirtualServerUtils.GetAppName(requestHeader);
            JsonData rs = new JsonData();
            int lv;
            rs["success"] = int.TryParse(VirtualServerUtils.GetParamValue("level", requestHeader, postData), out lv) && lv > 0;
            if ((bool)rs["success"]) {
                if (LevelUpAwardConfig.dict_.Count == 0) {
                    LevelUpAwardConfig.Load();
                }
                bool charged = Encoding.UTF8.GetString(pay.order.isFirst(requestHeader, responseHeader, postData)) == "false";
                JsonData result = new JsonData();
                result["levelbonus"] = Pay(appname + "_level_bonus", lv, false);
                result["chargebonus"] = charged ? Pay(appname + "_level_chargebonus", lv, true) : 0;
                rs["result"] = result;
                gameserverid.EarnMoney(appname, (int)result["levelbonus"] + (int)result["chargebonus"]);
                SecurityPrefs.Save();
            }
            return Encoding.UTF8.GetBytes(rs.ToJson());
        }

        //等级 (已付, lv] 的奖励钻石之和，记下已付到 lv
        private static int Pay(String key, int lv, bool extra)
        {
            int diamond = 0;
            for (int i = SecurityPrefs.GetInt(key, 0) + 1; i <= lv; i++) {
                LevelUpAwardConfig cf = LevelUpAwardConfig.GetByTargetLevel(i);
                if (cf != null) {
                    diamond += extra ? cf.extraDiamond_.Value : cf.diamond_.Value;
                }
            }
            if (lv > SecurityPrefs.GetInt(key, 0)) {
                SecurityPrefs.SetInt(key, lv);
            }
            return diamond;
        }
    }
}
