using System;
using System.Collections.Generic;
using UnityEngine;
using net.zalritra.util;

namespace gameserver.u3d.pay
{
    public class goodsconf
    {
        public String id;
        public Int32 money;
        public byte type;
       /// <summary>
       /// The path is fixed to one app's folder.
       /// </summary>
       public static String  path = Application.streamingAssetsPath + "/gameserver/downloads/security/PerfectGirlFriend/GoodConfig.txt";
        private static Dictionary<String,goodsconf> dic = null;
        public static goodsconf Get(String id) {
            init();
            if(dic.ContainsKey(id)){
                return dic[id];
            }
            return null;
        }
        /// <summary>
        /// Loaded once. A failed load leaves the dictionary empty and non-null, so it is never
        /// retried.
        /// </summary>
        public static void init(){
            if (dic == null) {
                dic = new Dictionary<string, goodsconf>();
                Logger.D(typeof(goodsconf),"streamingAssetsPath: "+path);
                WWW www = new WWW(path);
                // Blocks the calling thread until the file has loaded.
                while (!www.isDone)
                {
                }
                if (www.error == null)
                {
                    Byte[] mm = www.bytes;
                    // The file is enciphered with VIRTUAL_SERVER_SECKEY and deciphered in place.
                    Http.encryptbyte(mm, VirtualServerUtils.VIRTUAL_SERVER_SECKEY, mm.Length);//数据改用byte存储
                    String[] lines = System.Text.Encoding.UTF8.GetString(mm).Split('\n');
                    for(int i=1;i<lines.Length;i++){
                        String line = lines[i];
                        String[] attrs = line.Split ('\t');
                        if (attrs.Length > 3)
                        {
                            goodsconf good = new goodsconf ();
                            good.id = attrs [0];
                            good.money = int.Parse (attrs [1]);
                            good.type = byte.Parse(attrs[3]);
                            // The first row for an id wins; later duplicates are only logged.
                            if(dic.ContainsKey(good.id)){
                                Logger.W(typeof(goodsconf),"exists id:"+good.id);
                            }else{
                                dic.Add(good.id,good);
                            }
                            Logger.D (typeof(goodsconf), good.id + "," + good.money+","+good.type);
                        }
                    }
                }
                else
                {
                    Logger.D (typeof(goodsconf), "init failure." + www.error);
                }
            }
        }

    }
}
