using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using UnityEngine;
using net.zalritra.util;
using System.Text;

namespace gameserver.u3d.pay
{
    public class order
    {
        //是第一次支付，给与优惠
        public static Byte[] isFirst(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData) {
            return Encoding.UTF8.GetBytes(isFirst()==true?"true":"false");
        }
        /// <summary>
        /// An absent key counts as the first payment. Only ok clears it.
        /// </summary>
        private static bool isFirst() {
            return SecurityPrefs.GetInt("my_server_pay_first",1)==1;
        }
        public static Byte[] get(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            String appname = VirtualServerUtils.GetAppName(requestHeader);
            // Throws if postData is null or chargePoint is missing or unknown.
            Dictionary<String, String> paramsv = VirtualServerUtils.GetParams(System.Text.Encoding.UTF8.GetString(postData));
            float discount = 1.0f;
            if (isFirst()) {
                // The discount comes from "<app>.ipay.first" and multiplies the coins: "2.0"
                // doubles them. The invariant culture keeps "2.0" parseable under any device
                // locale.
                discount = float.Parse(Encoding.UTF8.GetString(firstDiscount(requestHeader, responseHeader, postData)), CultureInfo.InvariantCulture);
            }
            // The format is "<md5>_<appname>@<coins>". For example, charge point 2 with discount
            // 2.0 gives "…_app@42". Nothing is recorded, so ok cannot settle this id.
            String id = MWWW.GetMD5Hash(SystemInfo.deviceUniqueIdentifier + System.DateTime.Now.Ticks) + "_" + appname+"@"+(ipayconf.Get(paramsv["chargePoint"]).virmoney*discount);//或购买的充值点
            Logger.D(typeof(order),id+", discount:"+discount);
            return System.Text.Encoding.UTF8.GetBytes(id);
        }

        //订单编号是业务方自动生成的字符串，更新充值状态时将从响应中获取到订单编号。
        //玩家 UID 即玩家登录游戏后的信息中获取到的 UID。
        //玩家的设备唯一编号是玩家设备的唯一编号，建议游戏业务方在玩家登录游戏后就记录下来。
        //计算机费用 指游戏业务方需要在计费点内某项计费的费用，单位为元。
        public static Byte[] getAndInfo(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            /*
            名称	请求参数	类型	描述
计费点	chargePoint	String(64)	计费点 ID，分配给每个计费点的唯一标识
数量	count	int	购买数量，可选
*/
            /*
             * 响应
             名称	响应参数	类型	描述
订单号	orderno	String(64)	订单号，唯一标识一个订单的订单号
计费点	id	String(64)	计费点 ID
计费名称	name	String(20)	计费名称
      金额	price	int	计费金额
虚拟币数量	virmoney	Int	购买成功后将获得虚拟币数量
计费描述	desc	String(20)	计费点名称描述
*/

            String appname = VirtualServerUtils.GetAppName(requestHeader);
            Dictionary<String, String> paramsv = VirtualServerUtils.GetParams(System.Text.Encoding.UTF8.GetString(postData));
            float discount = 1.0f;
            if (isFirst()) {
                discount = float.Parse(Encoding.UTF8.GetString(firstDiscount(requestHeader, responseHeader, postData)), CultureInfo.InvariantCulture);
            }
            // The order number's uniqueness rests on the device id and the current ticks.
            String orderno = MWWW.GetMD5Hash(SystemInfo.deviceUniqueIdentifier + System.DateTime.Now.Ticks) + "_" + appname;//或购买的充值点
            String cp = paramsv["chargePoint"];
            ipayconf ic = ipayconf.Get(cp);
            
            int count = 1;
            if (paramsv.ContainsKey("count")) {
                count = int.Parse(paramsv["count"]);
            }
            int virmoney = ic.virmoney * count;
            // The result is truncated. Charge point 1, count 3, discount 1.5: 33 × 1.5 = 49.5,
            // which becomes 49; the price is 3.
            virmoney = (int)(virmoney * discount);
            int price = ic.price * count;
            // The unset name and desc concatenate as empty strings.
            String result = "{\"orderno\":\"" + orderno + "\",\"id\":\"" + cp + "\",\"name\":\"" + ic.name + "\",\"price\":" + price + ",\"virmoney\":" + virmoney + ",\"desc\":\"" + ic.desc + "\"}"; 
            Logger.D(typeof(order), result+", discount:"+discount+",virmoney:"+virmoney);
            // The JSON is kept for find; the coins are kept by AddOrderNo for ok.
            SecurityPrefs.SetString("server_order_info_" + orderno, result);
            AddOrderNo(orderno, virmoney);
            return System.Text.Encoding.UTF8.GetBytes(result);
        }

        //取消订单
        public static Byte[] cancel(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            /*
订单号	id	String(64)即上一个接口返回的orderno
*/
            DelOrderNo(VirtualServerUtils.GetParamValue("id", requestHeader, postData));
            // Answers SUCCESS whether or not the order existed.
            return System.Text.Encoding.UTF8.GetBytes("SUCCESS");
        }

        //首次支付的优惠倍数
        public static Byte[] firstDiscount(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData) {
            return System.Text.Encoding.UTF8.GetBytes(GameServerConf.Get(VirtualServerUtils.GetAppName(requestHeader) + ".ipay.first", "1.0"));
        }
        //支付成功
        public static Byte[] ok(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            /* 
订单号	id	String(64)即getAndInfo返回的orderno
*/
            String orderno = VirtualServerUtils.GetParamValue("id", requestHeader, postData);
            // An unknown or already-settled order answers SUCCESS without a credit, so repeating
            // ok credits only once.
            if (!IsPendingOrder(orderno)) {
                Logger.W(typeof(order), "unknown orderno=" + orderno);
                return System.Text.Encoding.UTF8.GetBytes("SUCCESS");
            }
            int virmoney = GetOrderNoVirmoney(orderno);
            gameserverid.EarnMoney(VirtualServerUtils.GetAppName(requestHeader), virmoney);
            // The paid flag lets find report state 1 after the order leaves the pending list.
            SecurityPrefs.SetInt("server_order_paid_" + orderno, 1);
            DelOrderNo(orderno);
            // After the first credited payment, later orders get no discount.
            SecurityPrefs.SetInt("my_server_pay_first", 0);
            return System.Text.Encoding.UTF8.GetBytes("SUCCESS");
        }

        private static bool IsPendingOrder(String orderno) {
            // Empty numbers and numbers containing ',', the list separator, are never pending.
            if (String.IsNullOrEmpty(orderno) || orderno.IndexOf(',') != -1) {
                return false;
            }
            String orders = SecurityPrefs.GetString("server_order_list", String.Empty);
            // The list reads "a,b,". The leading comma stops "ab" from matching inside "xab,".
            return ("," + orders).Contains("," + orderno + ",");
        }

        public static void AddOrderNo(String orderno,int virmoney) {
            // The coins are stored under the bare order number, and DelOrderNo does not remove
            // them.
            SecurityPrefs.SetInt(orderno,virmoney);
            String orders = SecurityPrefs.GetString("server_order_list",String.Empty);
            orders += orderno + ",";
            SecurityPrefs.SetString("server_order_list",orders);
            SecurityPrefs.Save();
            Logger.D(typeof(order), "add orderno=" + orderno + "." + orders);
        }

        public static void DelOrderNo(String orderno) {
            String orders = SecurityPrefs.GetString("server_order_list", String.Empty);
            orders = orders.Replace(orderno+",",String.Empty);
            SecurityPrefs.SetString("server_order_list", orders);
            SecurityPrefs.Save();
            Logger.D(typeof(order),"delete orderno=" + orderno + "."+orders);
        }

        public static int GetOrderNoVirmoney(String orderno)
        {
            int virmoney = SecurityPrefs.GetInt(orderno,0);
            Logger.D(typeof(order),"Get Virmoney by orderno:"+orderno+",v="+virmoney);
            return virmoney;
        }

        //find and isPaid stand in for the game server's handlers of those names; they answer only
        //from the orders this virtual server recorded (getAndInfo, ok).
        //Order state: state 1 paid, 0 waiting for the payment platform, -1 not paid or cancelled;
        //id is empty for an order the server does not know; money is in fen (the order's price is in yuan).
        public static Byte[] find(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            String orderno = VirtualServerUtils.GetParamValue("id", requestHeader, postData);
            String info = String.IsNullOrEmpty(orderno) ? null : SecurityPrefs.GetString("server_order_info_" + orderno, null);
            String id = String.Empty;
            String cp = String.Empty;
            int state = -1, money = 0, diamond = 0;
            if (info != null) {
                LitJson.JsonData o = LitJson.JsonMapper.ToObject(info);
                id = orderno;
                cp = o["id"].ToString();
                // The price is in yuan and money is in fen: 2 becomes 200.
                money = (int)o["price"] * 100;
                diamond = (int)o["virmoney"];
                // Pending gives 0. Otherwise the paid flag gives 1, and a cancelled or never-paid
                // order gives -1.
                state = IsPendingOrder(orderno) ? 0 : SecurityPrefs.GetInt("server_order_paid_" + orderno, -1);
            }
            String result = "{\"state\":" + state + ",\"id\":\"" + id + "\",\"money\":" + money + ",\"diamond\":" + diamond
                + ",\"my_diamond\":" + gameserverid.GetMoney(VirtualServerUtils.GetAppName(requestHeader)) + ",\"charge_point\":\"" + cp + "\"}";
            Logger.D(typeof(order), result);
            return Encoding.UTF8.GetBytes(result);
        }

        //First recharge done: {"success":..}, enciphered with the device id. This server does not sell
        //the charge point the game asks about (6; ipayconf), so any paid order counts.
        public static Byte[] isPaid(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            // This is just the inverse of isFirst.
            Byte[] data = Encoding.UTF8.GetBytes("{\"success\":" + (isFirst() ? "false" : "true") + "}");
            Http.encryptbyte(data, (String)requestHeader["UID"], data.Length);
            return data;
        }
    }
}
