using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using net.zalritra.util;

namespace gameserver.u3d
{
    public class gameserverid : MonoBehaviour
    {

        /// <summary>
        /// This state is static and toGetMoney is never reset. The remote fetch therefore runs once
        /// per process, and only for the first appname asked.
        /// </summary>
        private static String mAppname;
        private static bool toGetMoney = false;
        private static gameserverid gameserveridObj;

        public static byte[] execute(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            String apppackage = (String)requestHeader["APPPACKAGE"];
            return System.Text.Encoding.UTF8.GetBytes(VirtualServerUtils.GetServerID(apppackage));
        }

        public static byte[] getMyMoney(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            String appname = VirtualServerUtils.GetAppName(requestHeader);
            return System.Text.Encoding.UTF8.GetBytes(GetMoney(appname) + "");
        }

        //money：消费的数量)大于0的正整数
        //return：  -1余额不足，1扣费成功
        public static int CostMoney(String appname, int money)
        {
            int current = GetMoney(appname);
            if (current >= money)
            {
                SecurityPrefs.SetInt(appname + "_my_server_money", current - money);
                return 1;
            }
            return -1;
        }

        /// <summary>
        /// Gets my money x.
        /// 优先获取虚拟服务器的money,如果获取不成功，使用配置文件获取
        /// 获取不到虚拟服务器的money，从配文件获取并缓存起来
        /// 万一能获取到虚拟服务器money,合并
        /// </summary>
        /// <returns>The money x.</returns>
        /// <param name="appname">Appname.</param>

        public static int GetMoney(String appname)
        {
            // The first call starts the fetch and returns the local value without waiting. The
            // fetched balance arrives later.
            if (!toGetMoney)
            {
                mAppname = appname;
                toGetMoney = true;
                // Coroutines need a MonoBehaviour, so a host object is created here. ToGetMyMoney
                // destroys it when it finishes.
                gameserveridObj = new GameObject().AddComponent<gameserverid>();
                gameserveridObj.CoroutineGetMyMoney();//获取虚拟服务器的money

            }
            // -1 means nothing has been stored yet.
            int money = SecurityPrefs.GetInt(appname + "_my_server_money", -1);
            if (money == -1)
            {//default money
                String s = GameServerConf.Get(appname + ".init.money", "0");//从文件里面读取版本的只是钱数
                // Throws if the configured starting money is not an integer.
                money = int.Parse(s);
            }

            return money;
			
        }

        private void CoroutineGetMyMoney()
        {
            StartCoroutine(ToGetMyMoney());
        }

        //MD5(deviceid+"_"+channelcode+"_"+apppacakgename)
        private static System.Collections.IEnumerator ToGetMyMoney()
        {
			
            Hashtable _header = new Hashtable();
            // The request body is the MD5 of device id, pay platform and appname.
            String pstr = MWWW.GetMD5Hash(SystemInfo.deviceUniqueIdentifier + "_" + ADKey.payPlatform + "_" + mAppname);
            _header.Add("UID", SystemInfo.deviceUniqueIdentifier);
            _header.Add("APPPACKAGE", MWWW.APPPACKAGE);
            _header.Add("PAYPLATFORM", ADKey.payPlatform);

            WWW www = new WWW(VirtualServerUtils.SERVERADDR + "servlet/gMoney", System.Text.Encoding.UTF8.GetBytes(pstr), _header);
            Logger.D(typeof(gameserverid), "ToGetMyMoney url=" + www.url);
            yield return www;
            if (www.error == null)
            {
                //需要对www.responseHeaders进行验证，然后再取钱数
                Dictionary<String, String> resHeader = www.responseHeaders;
                String serversign = resHeader.ContainsKey("SIGN") ? resHeader["SIGN"] : String.Empty;
                if (serversign == String.Empty)
                {
                    Logger.E(typeof(gameserverid), "ToGetMyMoney.[sign is null].");
                }
                else
                {
                    byte[] mm = www.bytes;
                    // The body is used only if the RSA signature from the SIGN header verifies.
                    if (RSA.Verify(mm, RSA.PUBLICKEY, serversign))
                    {
                        // Deciphered in place with the device id before parsing.
                        Http.encryptbyte(mm, SystemInfo.deviceUniqueIdentifier, mm.Length);//数据改用byte存储
                        String um = System.Text.Encoding.UTF8.GetString(mm);
                        Logger.D(typeof(gameserverid), um);
                        // A non-integer body throws here, ending the coroutine before the cleanup
                        // below. Zero or negative values are ignored.
                        if (int.Parse(um) > 0)
                        {
                            // The remote balance replaces the local one; it is not added to it.
                            SecurityPrefs.SetInt(mAppname + "_my_server_money", int.Parse(um));
                        }								
                    }
                    else
                    {
                        Logger.E(typeof(gameserverid), "ToGetMyMoney.[sign rsa failure].");
                    }
                }
            }
            else
            {
                Logger.E(typeof(gameserverid), "ToGetMyMoney.error:" + www.error);
            }
            Logger.D(typeof(gameserverid), "ToGetMyMoney. finish..........");
            UnityEngine.Object.Destroy(gameserveridObj.gameObject);
            gameserveridObj = null;
        }

        public static void EarnMoney(String appname, int money)
        {
            Logger.D(typeof(gameserverid), appname + ",addMoney:" + money);
            // With nothing stored, GetMoney returns the configured starting money, so the first
            // earning is added to that.
            SecurityPrefs.SetInt(appname + "_my_server_money", GetMoney(appname) + money);
        }
    }
}
