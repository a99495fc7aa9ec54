/*
 * Wraps the dreamlo leaderboard web service in coroutine-driven GET requests. Initialize stores
 * the two access codes and the MonoBehaviour that runs every request. Each Send method builds a
 * URL from the base path, a code and escaped arguments, then starts a coroutine. OperateRequest
 * turns add, delete, clear and check replies into a bool callback, while GetRequest parses the
 * JSON leaderboard into PlayerData objects. Writes use the private code; reads use the public one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;
namespace TelroDex.DreamloTools
{
    public class Dreamlo
    {
        /// <summary>
        /// Re-read from the DREAMLO_URL environment variable on every access, falling back to the
        /// default. The value must end with a slash, because codes are appended directly, as in
        /// base + code + "/clear".
        /// </summary>
        private static string webpath => System.Environment.GetEnvironmentVariable("DREAMLO_URL") ?? "https://www.dreamlo.com/lb/";

        /// <summary>
        /// 远程排行榜对象的密钥
        /// </summary>
        private string publicCodeBody;

        /// <summary>
        /// 排行榜管理器的密钥
        /// </summary>
        private string privateCodeBody;

        /// <summary>
        /// 挂载mono方法的对象
        /// </summary>
        private MonoBehaviour monoBehaviour;

        private string publicCode
        {
            // Logs an error when Initialize has not set the code but still returns null, which
            // string concatenation turns into an empty URL segment.
            get { if (publicCodeBody == null) Debug.LogError("xx对象未初始化，请使用Dreamlo.Initialize(MonoBehaviour,string.string)来进行初始化");  return publicCodeBody; }
            set { publicCodeBody = value; }
        }
        private string privateCode
        {
            // Same check as publicCode, for the code that add, delete and clear put in their URLs.
            get 
            { 
                if (privateCodeBody == null) 
                    Debug.LogError("Dreamlo对象未初始化，请使用Dreamlo.Initialize(MonoBehaviour,string.string)来进行初始化");  
                return privateCodeBody;
            }
            set { privateCodeBody = value; }
        }
        /// <summary>
        /// 授权该程序进行访问
        /// </summary>
        /// <param name="privateCode">排行榜管理权限的密钥</param>
        /// <param name="publicCode">从本地访问远程接口的密钥</param>
        public void Initialize(MonoBehaviour monoBehaviour,string publicCode,string privateCode)
        {
            // Every Send method starts its coroutine on this component, so Initialize must run
            // first and the component must stay active until replies arrive.
            this.monoBehaviour = monoBehaviour;
            this.publicCode = publicCode;
            this.privateCode = privateCode;
        }

        //反回true表示传输成功
        private IEnumerator OperateRequest(string url,DreamloAddCallback action,int checkModel=0)
        {
            // A checkModel of 0 sends the reply to CheckRequestResult (add, delete, clear); any
            // other value sends it to CheckNameExist (check). Failures call back false either way.
            using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
            {
                // Suspends until the reply arrives, so the callback fires on a later frame. It
                // fires inside the using block, so the body is read before the request is
                // disposed.
                yield return webRequest.SendWebRequest();
                if (webRequest.isHttpError || webRequest.isNetworkError)
                {
                    if (checkModel == 0)
                        Debug.LogError("DreamloOperate:请求失败\n" + webRequest.error + "\n" + webRequest.downloadHandler.text);
                    else
                        Debug.LogError("DreamloCheck:请求失败\n" + webRequest.error + "\n" + webRequest.downloadHandler.text);
                    if (action != null) action(false);
                }        
                else
                {
                    if (checkModel == 0)
                    {
                        Debug.Log("DreamloOperate:请求结束！");
                        // Reaching here means only that the HTTP exchange worked; the body still
                        // decides true or false.
                        CheckRequestResult(webRequest.downloadHandler.text, action);
                    }    
                    else
                    {
                        Debug.Log("DreamloCheck:请求结束");
                        CheckNameExist(webRequest.downloadHandler.text, action);
                    }
                        
                }     
            }
        }

        /// <summary>
        /// Unlike OperateRequest, a failure reaches the callback as null, so callers must tell null
        /// apart from an empty list.
        /// </summary>
        private IEnumerator GetRequest(string url,DreamloGetCallback action)
        {
            using (UnityWebRequest webRequest = UnityWebRequest.Get(url))
            {
                yield return webRequest.SendWebRequest();
                if(webRequest.isHttpError || webRequest.isNetworkError)
                {
                    Debug.LogError( "DreamlGet:请求失败\n" + webRequest.error+"\n"+webRequest.downloadHandler.text);
                    if(action!=null)action(null);
                }
                else
                {
                    Debug.Log("DreamloGet请求结束！");
                    List<PlayerData> results = AJson(webRequest.downloadHandler.text);
                    if(action!=null)action(results);
                }
            }
        }  
        
        /// <summary>
        /// 向远程云发送添加数据的请求
        /// </summary>
        /// <param name="name">用户名称</param>
        /// <param name="score">分数</param>
        /// <param name="seconds">通过稀有花费的时间</param>
        /// <param name="text">其他文本</param>
        /// <returns>返回为ture表明上传成功（若想查看发送的结果请传入一个方法）</returns>
        public void SendAddRequest(DreamloAddCallback action, string name,int score,int seconds=0,string text="")
        {
            Debug.Log("DreamloAdd：请求开始,等待响应!");
            // Name and text are percent-escaped, and null becomes empty. For example, name "a b"
            // and score 5 with the defaults give base + private code + "/add/a%20b/5/0/", ending
            // in an empty text segment.
            string url = webpath + privateCode + "/add/" + System.Uri.EscapeDataString(name ?? "") + "/" + score + "/" + seconds+"/" + System.Uri.EscapeDataString(text ?? "");
            // Returns at once; the outcome arrives only through action, which may be null to
            // ignore it.
            monoBehaviour.StartCoroutine(OperateRequest(url,action));
        }
        private void CheckRequestResult(string datas,DreamloAddCallback action)
        {
            // Exact, case-sensitive comparison: any other body, even "OK" with surrounding
            // whitespace, reports false.
            if (datas == "OK")
            {
                if (action != null)
                    action(true);
            }
            else
            {
                if (action != null) action(false);
            }
        }
        public void CheckNameExist(string info,DreamloAddCallback action)
        {
            // Handles pipe-get replies without parsing them: a null or empty body yields false,
            // and any other text yields true.
            if (info == ""||info==null)
            {
                if (action != null) action(false);
            }
            else
            {
                if (action != null) action(true);
            }
        }

        /// <summary>
        /// 向远程云发送删除记录的请求
        /// </summary>
        /// <param name="name">用户名称</param>
        /// <returns>返回为ture表明上传成功（若想查看发送的结果请传入一个方法）</returns>
        public void SendDeleteRequest(DreamloAddCallback action,string name)
        {
            Debug.Log("DreamloDelete:请求开始,等待响应！");
            // The record is addressed only by the escaped name; a null name becomes an empty
            // segment.
            string url = webpath + privateCode + "/delete/" + System.Uri.EscapeDataString(name ?? "");
            monoBehaviour.StartCoroutine(OperateRequest(url,action ));
        }

        /// <summary>
        /// 向云发送清除全部数据的请求
        /// </summary>
        /// <returns>返回为ture表明上传成功（若想查看发送的结果请传入一个方法）</returns>
        public void SendClearRequest(DreamloAddCallback action)
        {
            Debug.Log("DreamloClear:请求开始,等待响应！");
            // Takes no arguments beyond the private code.
            string url = webpath + privateCode + "/clear";
            monoBehaviour.StartCoroutine(OperateRequest(url,action));
        }

        /// <summary>
        /// 向远程云请求拉取表格数据（请求失败时回调收到null）
        /// </summary>
        public void SendGetRequest(DreamloGetCallback action)
        {
            Debug.Log("DreamGet:请求开始,等待响应！");
            // Reads use the public code, and the /json reply is parsed by AJson.
            string url = webpath + publicCode + "/json";
            monoBehaviour.StartCoroutine(GetRequest(url,action));
        }

        /// <summary>
        /// 向远程云请求拉取指定用户的数据
        /// </summary>
        /// <param name="action">传入函数：（判断）</param>
        /// <param name="name">请输入姓名</param>
        public void SendCheckReuquest(DreamloAddCallback action,string name)
        {
            Debug.Log("DreamCheck:请求开始,等待响应！");
            string url = webpath + publicCode + "/pipe-get/" + System.Uri.EscapeDataString(name ?? "");
            // Passes checkModel 1 so the reply goes to CheckNameExist rather than the "OK" test.
            monoBehaviour.StartCoroutine(OperateRequest(url, action, 1));
        }

        private List<PlayerData> AJson(string jsonStr)
        {
            JsonData data = JsonMapper.ToObject(jsonStr);
            // Walks dreamlo → leaderboard → entry, then round-trips that node through JSON text so
            // JsonMapper can fill PlayerData properties by matching names.
            JsonData entryArray = data["dreamlo"]["leaderboard"]["entry"];
            return JsonMapper.ToObject<List<PlayerData>>(entryArray.ToJson());
        }

    }

    /// <summary>
    /// 对方反回的玩家数据
    /// </summary>
    public  class PlayerData
    {
        /// <summary>
        /// 当前Playerdata对象的名称
        /// </summary>
        public string name { get; set; }
        /// <summary>
        /// 游戏分数
        /// </summary>
        public string score { get; set; }
        /// <summary>
        /// 完成游戏花费的时间
        /// </summary>
        public string seconds { get; set; }
        /// <summary>
        /// 其他信息
        /// </summary>
        public string text { get; set; }
        /// <summary>
        /// 记录日期
        /// </summary>
        public string date { get; set; }
    }

    /// <summary>
    /// Receives the parsed entries, or null when the request failed.
    /// </summary>
    public delegate void DreamloGetCallback(List<PlayerData> datas);
    /// <summary>
    /// Shared by add, delete, clear and check. True means an "OK" reply, or for check a non-empty
    /// reply.
    /// </summary>
    public delegate void DreamloAddCallback(bool result);
}
