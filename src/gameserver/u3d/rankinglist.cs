using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Text;
using UnityEngine;
using LitJson;

namespace gameserver.u3d
{
    /// <summary>
    /// Stands in for the game's server: the rankings (rankinglist!add) as RankingManager parses them.
    /// Each list keeps one best entry per uid in SecurityPrefs ("&lt;app&gt;_ranking_&lt;list&gt;", a JSON array,
    /// highest score first). After each add the files the game then reads are written from it under the
    /// folder the virtual server maps gameserver/... URLs with no handler to (StreamingAssets):
    /// gameserver/ranking/&lt;APPPACKAGE&gt;_&lt;list&gt;_top.json (the first 100 entries, as RankingInfo JSON) and
    /// _ranking.txt (one line "score@rank uid" per entry).
    /// </summary>
    public class rankinglist
    {
        public const int TOP = 100;

        //rankinglist!add.jsp (rankingListName, userName, score, recordtime, uid, desc; userName, uid and desc URL-encoded)
        //返回值：{"success":true,"result":<名次>}
        public static Byte[] add(Hashtable requestHeader, Dictionary<String, String> responseHeader, Byte[] postData)
        {
            String appname = VirtualServerUtils.GetAppName(requestHeader);
            String list = VirtualServerUtils.GetParamValue("rankingListName", requestHeader, postData);
            String uid = Uri.UnescapeDataString(VirtualServerUtils.GetParamValue("uid", requestHeader, postData) ?? (String)requestHeader["UID"]);
            int score;
            long recordtime;
            JsonData rs = new JsonData();
            rs["success"] = false;
            if (list == null || list.IndexOfAny(new char[] {'/', '\\', '.'}) != -1 || !int.TryParse(VirtualServerUtils.GetParamValue("score", requestHeader, postData), out score)) {
                return Encoding.UTF8.GetBytes(rs.ToJson());
            }
            long.TryParse(VirtualServerUtils.GetParamValue("recordtime", requestHeader, postData), out recordtime);
            List<JsonData> entries = new List<JsonData>();
            JsonData mine = null;
            JsonData saved = JsonMapper.ToObject(SecurityPrefs.GetString(appname + "_ranking_" + list, "[]"));
            for (int i = 0; i < saved.Count; i++) {
                if (saved[i]["uid"].ToString() == uid) {
                    mine = saved[i];
                } else {
                    entries.Add(saved[i]);
                }
            }
            if (mine == null || (int)mine["score"] < score) {
                mine = new JsonData();
                mine["userName"] = Uri.UnescapeDataString(VirtualServerUtils.GetParamValue("userName", requestHeader, postData) ?? "ME");
                mine["score"] = score;
                mine["recordtime"] = recordtime;
                mine["uid"] = uid;
                mine["desc"] = Uri.UnescapeDataString(VirtualServerUtils.GetParamValue("desc", requestHeader, postData) ?? String.Empty);
            }
            entries.Add(mine);
            entries.Sort((a, b) => ((int)b["score"]).CompareTo((int)a["score"]));

            JsonData all = new JsonData();
            JsonData top = new JsonData();
            all.SetJsonType(JsonType.Array);
            top.SetJsonType(JsonType.Array);
            StringBuilder ranking = new StringBuilder();
            for (int i = 0; i < entries.Count; i++) {
                all.Add(entries[i]);
                if (i < TOP) {
                    top.Add(entries[i]);
                }
                ranking.Append(entries[i]["score"] + "@" + (i + 1) + " " + entries[i]["uid"] + "\n");
                if (entries[i]["uid"].ToString() == uid) {
                    rs["result"] = i + 1;
                }
            }
            SecurityPrefs.SetString(appname + "_ranking_" + list, all.ToJson());
            SecurityPrefs.Save();

            String dir = Application.streamingAssetsPath + "/gameserver/ranking/";
            String name = dir + requestHeader["APPPACKAGE"] + "_" + list;
            Directory.CreateDirectory(dir);
            File.WriteAllText(name + "_top.json", top.ToJson());
            File.WriteAllText(name + "_ranking.txt", ranking.ToString());
            rs["success"] = true;
            return Encoding.UTF8.GetBytes(rs.ToJson());
        }
    }
}
