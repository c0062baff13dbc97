using System;
using System.Collections.Generic;

/**
 * 现在只能处理一种虚拟币. 
 **/

//ipay
/*Key	描述	    Value 类型	  示例
name	计费名称	String(20)	  道具 1
desc	计费详细描述	String(20)	  道具 1 计费
price	计费费用，即本次计费需要花费多少人民币	  2
virmoney	计费虚拟币数，即本次计费实际得到多少虚拟币	int	   20
*/
namespace gameserver.u3d.pay
{
    public class ipayconf
    {
        public String chargePoint;
        public int virmoney;
        public String name;
        public String desc;
        public int price;
        private static Dictionary<String, ipayconf> dic = null;
        /// <summary>
        /// An unknown charge point returns null, and callers dereference the result directly.
        /// </summary>
        public static ipayconf Get(String chargePoint) {
            init();
            if (dic.ContainsKey(chargePoint))
            {
                return dic[chargePoint];
            }
            return null;
        }
        public static void init() {
            if (dic == null) {
                dic = new Dictionary<string, ipayconf>();
                // There are three fixed charge points with price to virmoney of 1 to 11, 2 to 21
                // and 5 to 51. Name and desc are never set.
                ipayconf conf = new ipayconf();
                conf.chargePoint = "1";
                conf.virmoney = 11;
                conf.price = 1;
                dic.Add(conf.chargePoint,conf);

                conf = new ipayconf();
                conf.chargePoint = "2";
                conf.virmoney = 21;
                conf.price = 2;
                dic.Add(conf.chargePoint, conf);

                conf = new ipayconf();
                conf.chargePoint = "3";
                conf.virmoney = 51;
                conf.price = 5;
                dic.Add(conf.chargePoint, conf);
            }
        }
    }
}
