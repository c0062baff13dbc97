using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System.Text;

namespace gameserver.u3d.pay
{
    public class paygoods
    {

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
                    String saved = SecurityPrefs.GetString(appname + "_" + goodsid, null);
                    if (saved != null)
                    {
                        String oldPayId = Http.DecryptStr(saved, appname + "&" + goodsid);
                        if (oldPayId.Length == 32)
                        {
                            String oldInvoice = makeInvoice(goodsid, VirtualServerUtils.GetServerID(appname), conf.type, oldPayId);
                            String oldRs = oldInvoice + "@" + gameserverid.GetMoney(appname) + "@" + oldPayId;
                            return System.Text.Encoding.UTF8.GetBytes(oldRs);
                        }
                    }
                }

                result = gameserverid.CostMoney(appname, conf.money);
                if (result == 1)
                {
                    //以下适用于消费型和永久型商品
                    String payId = VirtualServerUtils.GetMD5Hash(SystemInfo.deviceUniqueIdentifier + System.DateTime.Now.Ticks);//产生一次性支付代码
                    String invoiceCode = makeInvoice(goodsid, VirtualServerUtils.GetServerID(appname), conf.type, payId);
                    String rs = invoiceCode + "@" + gameserverid.GetMoney(appname) + "@" + payId;
                    if (conf.type == paygoods.goodstype.forever) {
                        SecurityPrefs.SetString (appname+"_"+goodsid, Http.EncryptStr(payId,appname+"&"+goodsid));
                    }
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

        private static String makeInvoice(String id, String sid, int type, String payId) {
            String str = id + SystemInfo.deviceUniqueIdentifier + sid + type + payId;
            return VirtualServerUtils.GetMD5Hash(str);
        }
    }
}
