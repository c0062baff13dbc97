using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using net.zalritra.util;
using System.Text;
using System.Globalization;
using LitJson;

namespace gameserver.u3d.pay
{
    public class paygoods
    {

        /// <summary>
        /// These are the values of goodsconf's type column.
        /// </summary>
        public class goodstype {
            public static readonly byte count = 0x01;     //消费型
            public static readonly byte forever = 0x02;   //永久型
            public static readonly byte datetime = 0x03;  //时限型
            public static readonly byte immediate = 0x04; //立即使用型
        }

        //使用用买的商品
        public static Byte[] use(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            return new byte[0];
        }

        //paygoods.jsp?id=<商品id>
        //返回值：
        //-1余额不足，404商品不存在，成功时返回 invoice@余额@payId
        public static Byte[] execute(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData) {
            String goodsid = VirtualServerUtils.GetParamValue("id",requestHeader,postData);

            Logger.D(typeof(paygoods),"pay goods id="+goodsid);
            goodsconf conf = goodsconf.Get(goodsid);
            int result = 0;
            if (conf != null) {
                Logger.D(typeof(paygoods), "conf:" + conf.id + "," + conf.type + "," + conf.money);
                String appname = VirtualServerUtils.GetAppName(requestHeader);
                //如果是永久商品，先查上次是否同一次游戏包下购买
                if (conf.type == paygoods.goodstype.forever)
                {
                    // For a forever item, a stored payId, enciphered with "<app>&<gid>", means it
                    // is already owned. The same answer is rebuilt without charging again.
                    String saved = SecurityPrefs.GetString(appname + "_" + goodsid, null);
                    if (saved != null)
                    {
                        String oldPayId = Http.DecryptStr(saved, appname + "&" + goodsid);
                        // 32 is the length of an MD5 hex payId. Anything else falls through to a
                        // new purchase.
                        if (oldPayId.Length == 32)
                        {
                            // makeInvoice is deterministic, so the repeated answer matches the
                            // first one.
                            String oldInvoice = makeInvoice(goodsid, VirtualServerUtils.GetServerID(appname), conf.type, oldPayId);
                            String oldRs = oldInvoice + "@" + gameserverid.GetMoney(appname) + "@" + oldPayId;
                            return System.Text.Encoding.UTF8.GetBytes(oldRs);
                        }
                    }
                }

                // Deducts before the invoice is made. On -1 the balance is unchanged.
                result = gameserverid.CostMoney(appname, conf.money);
                if (result == 1)
                {
                    //以下适用于消费型和永久型商品
                    String payId = VirtualServerUtils.GetMD5Hash(SystemInfo.deviceUniqueIdentifier + System.DateTime.Now.Ticks);//产生一次性支付代码
                    String invoiceCode = makeInvoice(goodsid, VirtualServerUtils.GetServerID(appname), conf.type, payId);
                    // The format is "invoice@balance@payId", with the balance taken after the
                    // deduction.
                    String rs = invoiceCode + "@" + gameserverid.GetMoney(appname) + "@" + payId;
                    if (conf.type == paygoods.goodstype.forever) {
                        SecurityPrefs.SetString (appname+"_"+goodsid, Http.EncryptStr(payId,appname+"&"+goodsid));
                    }
                    int count;
                    // Count defaults to 1 when it is missing, unparsable or below 1. It is charged
                    // once either way: count 3 costs conf.money but adds 3 unused.
                    if (!int.TryParse(VirtualServerUtils.GetParamValue("count", requestHeader, postData), out count) || count < 1) count = 1;
                    // Only consumable items are stocked as unused.
                    if (conf.type == paygoods.goodstype.count) AddUnused(appname, goodsid, count);//paygoods!cost spends them
                    AddBuyRecord(appname, payId, goodsid, count, conf.money);
                    return System.Text.Encoding.UTF8.GetBytes(rs);
                }
                else
                {
                    result = -1;//余额不足
                }
            }
            else {
                result = 404;//not found
            }
            return System.Text.Encoding.UTF8.GetBytes(result + "");
        }

        // The handlers below stand in for the game's server (its paygoods!getUserUnusedGoods, lottery, cost and
        // synBuyRecord). State in SecurityPrefs: "<app>_unused_<gid>" (unused goods of gid: the daily free gift,
        // count goods bought), "<app>_unused_gids" (their gids, "gid,gid,"), "<app>_free_day" (yyyyMMdd of the
        // last gift), "<app>_buy_records" (JSON array of the purchases).

        //返回值：{"success":true,"result":[{"gid":"<商品id>","count":<未使用数量>},...]}
        //每天一次赠送免费商品（GameServerConf: <app>.free.goods, <app>.free.count），许愿币 01101050 即免费许愿次数
        public static Byte[] getUserUnusedGoods(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            String appname = VirtualServerUtils.GetAppName(requestHeader);
            GiveDailyFree(appname);
            JsonData list = new JsonData();
            list.SetJsonType(JsonType.Array);
            // The trailing comma yields an empty entry, which is skipped.
            foreach (String gid in SecurityPrefs.GetString(appname + "_unused_gids", String.Empty).Split(',')) {
                if (gid.Length > 0) {
                    JsonData good = new JsonData();
                    good["gid"] = gid;
                    good["count"] = GetUnused(appname, gid);
                    list.Add(good);
                }
            }
            return Encoding.UTF8.GetBytes(Answer(true, list));
        }

        //paygoods!lottery.jsp?id=<许愿币商品id>：投一枚许愿币，先用一个未使用的（免费）,否则扣商品价格，再从 WishAwardConfig 的 serverId 中抽一个奖励
        //返回值（用设备id加密）：{"success":true,"result":{"id":"<serverId>"}}；失败时 result 为 -1余额不足，404商品不存在
        public static Byte[] lottery(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            String appname = VirtualServerUtils.GetAppName(requestHeader);
            String goodsid = VirtualServerUtils.GetParamValue("id", requestHeader, postData);
            goodsconf conf = goodsid == null ? null : goodsconf.Get(goodsid);
            // The award config is loaded lazily, the first time it is found empty.
            if (WishAwardConfig.serverIdDict_.Count == 0) {
                WishAwardConfig.Load();
            }
            List<String> awards = new List<String>(WishAwardConfig.serverIdDict_.Keys);
            // The result holds the error code 404 or -1 until a draw replaces it with an object.
            // The success flag is simply result.IsObject.
            JsonData result = 404;
            if (conf != null && awards.Count > 0) {
                GiveDailyFree(appname);
                result = -1;
                // An unused coin, which may be the free one, is spent before any money. Only a
                // money charge writes a purchase record.
                if (UseUnused(appname, goodsid, 1)) {
                    result = 0;
                } else if (gameserverid.CostMoney(appname, conf.money) == 1) {
                    AddBuyRecord(appname, VirtualServerUtils.GetMD5Hash(SystemInfo.deviceUniqueIdentifier + DateTime.Now.Ticks), goodsid, 1, conf.money);
                    result = 0;
                }
                if ((int)result == 0) {
                    result = new JsonData();
                    // The upper bound is exclusive for ints, so every award can be drawn.
                    result["id"] = awards[UnityEngine.Random.Range(0, awards.Count)];
                }
            }
            Byte[] data = Encoding.UTF8.GetBytes(Answer(result.IsObject, result));
            // Enciphered in place with the UID request header.
            Http.encryptbyte(data, (String)requestHeader["UID"], data.Length);
            return data;
        }

        //paygoods!cost.jsp (id, count)：花费 count 个未使用的商品
        //返回值：SUCCESS@<花费数量>，不够时 -1
        public static Byte[] cost(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            String appname = VirtualServerUtils.GetAppName(requestHeader);
            String goodsid = VirtualServerUtils.GetParamValue("id", requestHeader, postData);
            int count;
            // Count must be a positive integer. Nothing is spent unless all of count is available.
            if (goodsid != null && int.TryParse(VirtualServerUtils.GetParamValue("count", requestHeader, postData), out count) && count > 0 && UseUnused(appname, goodsid, count)) {
                return Encoding.UTF8.GetBytes("SUCCESS@" + count);
            }
            return Encoding.UTF8.GetBytes("-1");
        }

        //同步购买记录 (count=<客户端记录数>)
        //返回值：{"success":true,"result":[{"id":"<payId>","buyDate":<java毫秒>,"count":1,"price":<钻石>,"gid":"<商品id>"},...]}
        public static Byte[] synBuyRecord(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            return Encoding.UTF8.GetBytes(Answer(true, BuyRecords(VirtualServerUtils.GetAppName(requestHeader))));
        }

        private static String Answer(bool success, JsonData result) {
            JsonData rs = new JsonData();
            rs["success"] = success;
            rs["result"] = result;
            return rs.ToJson();
        }

        private static JsonData BuyRecords(String appname) {
            // The "[]" default makes the first record start a JSON array.
            return JsonMapper.ToObject(SecurityPrefs.GetString(appname + "_buy_records", "[]"));
        }

        private static void AddBuyRecord(String appname, String payId, String goodsid, int count, int money) {
            JsonData records = BuyRecords(appname);
            JsonData record = new JsonData();
            record["id"] = payId;
            record["buyDate"] = JavaDateUtils.ConverDateTimeToJavaMilliSecond(DateTime.Now);
            record["count"] = count;
            record["price"] = money;
            record["gid"] = goodsid;
            records.Add(record);
            SecurityPrefs.SetString(appname + "_buy_records", records.ToJson());
            SecurityPrefs.Save();
        }

        private static int GetUnused(String appname, String goodsid) {
            return SecurityPrefs.GetInt(appname + "_unused_" + goodsid, 0);
        }

        private static void AddUnused(String appname, String goodsid, int count) {
            SecurityPrefs.SetInt(appname + "_unused_" + goodsid, GetUnused(appname, goodsid) + count);
            String gids = SecurityPrefs.GetString(appname + "_unused_gids", String.Empty);
            // The leading comma prevents partial matches. A gid stays listed even after its count
            // reaches 0.
            if (!("," + gids).Contains("," + goodsid + ",")) {
                SecurityPrefs.SetString(appname + "_unused_gids", gids + goodsid + ",");
            }
            SecurityPrefs.Save();
        }

        private static bool UseUnused(String appname, String goodsid, int count) {
            int unused = GetUnused(appname, goodsid);
            if (unused < count) {
                return false;
            }
            SecurityPrefs.SetInt(appname + "_unused_" + goodsid, unused - count);
            SecurityPrefs.Save();
            return true;
        }

        //每天第一次请求时，免费商品补足到赠送数量（不累加）
        private static void GiveDailyFree(String appname) {
            String today = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            if (SecurityPrefs.GetString(appname + "_free_day", null) == today) {
                return;
            }
            SecurityPrefs.SetString(appname + "_free_day", today);
            // Throws if the configured count is not an integer.
            int free = int.Parse(GameServerConf.Get(appname + ".free.count", "1"));
            foreach (String gid in GameServerConf.Get(appname + ".free.goods", "01101050").Split(',')) {
                AddUnused(appname, gid, Math.Max(0, free - GetUnused(appname, gid)));
            }
        }

        /// <summary>
        /// The type is appended as decimal digits, so forever becomes "2".
        /// </summary>
        private static String makeInvoice(String id, String sid, int type, String payId) {
            String str = id + SystemInfo.deviceUniqueIdentifier + sid + type + payId;
            return VirtualServerUtils.GetMD5Hash(str);
        }
    }
}
