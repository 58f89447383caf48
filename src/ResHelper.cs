/*
 * Keeps loaded asset bundles, reads and writes images and bundle files under the DB manager's
 * resource path, and downloads files from the web or an FTP server. Bundles are loaded by
 * F_LoadResPack, cached in m_ResPack by name and read through the typed getters until
 * F_CleanAllLoadResPack unloads them; a real load clears the cache before storing, so afterwards
 * only the new pack is held. FTP downloads run on a background thread that fills a .tmp file,
 * updates progress fields the main thread can read and renames the file when complete. Bundle
 * files are dated through the setting DB so F_DeleteFileNearRes can remove old ones.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


using System.Threading;



using NetManager;

using System.Net;

public class ResHelper : ViewBase {
    /// <summary>
    /// 已经有下载的的任务ID
    /// </summary>
    private List<string> m_HasMissionResName = null;

    /// <summary>
    /// Bundles by pack name; each entry stays loaded until F_CleanAllLoadResPack unloads it.
    /// </summary>
    private Dictionary<string, AssetBundle> m_ResPack =new Dictionary<string, AssetBundle> ();

    /// <summary>
    /// Download state shared by F_StartDownLoadResPack and the worker thread: the target path, its
    /// .tmp twin that receives the bytes, and the open stream on that twin.
    /// </summary>
    private string m_DownFileTmpPath = string.Empty;
    private string m_DownFilePath = string.Empty;
    private FileStream m_DownLoadFileStream = null;
    private FtpWebRequest m_FtpDownRequest=null;
    /// <summary>
    /// Called with "0" only when an FTP download fails; success is announced through the
    /// DownLoadComplete event instead.
    /// </summary>
    public RequestCallbackStringTable DownFinsh_CallBack;
    private string m_DownUrl = string.Empty;
    /// <summary>
    /// Set true after the worker thread is started; the worker sets it back to false when it ends,
    /// whether it failed or finished.
    /// </summary>
    public bool V_IsDownFile = false;
    /// <summary>
    /// The resource server's FTP login, set in the scene as inspector fields are.
    /// </summary>
    public string m_FtpUserName = string.Empty;
    public string m_FtpPassWord = string.Empty;
    public string V_DownLoadName = string.Empty;
    /// <summary>
    /// Written by the worker thread while others read them: bytes done so far, including any
    /// resumed part, and the total from the FTP SIZE reply, which stays at its initial 10000000
    /// until that reply arrives.
    /// </summary>
    public long V_FinshFileSize = 0;
    public long V_DownFileSize = 10000000;
    void Start() {
        // safeUseDB comes first because InitHasMissionResInfo reads a string from the DB manager.
        safeUseDB();
        //初始化已经存在的关卡资源信息
        InitHasMissionResInfo();
    }

    #region  加载打包文件下的资源
    public void F_LoadResPack(string name,string path,GameObject callBackObj=null,string BackFun="LoadFinsh",bool isTestExits=true) {
        // A pack already cached is reported as loaded at once with "1" and not loaded again,
        // whatever isTestExits says.
        if (m_ResPack.ContainsKey(name)) {
            if (callBackObj != null) {
                callBackObj.SendMessage(BackFun, "1");
            }
            return;
        }
        // BackFun is invoked on callBackObj through SendMessage with "1" on success and "-1" on
        // failure.
        StartCoroutine(GetTextureInResPack(name, path,callBackObj,BackFun,isTestExits));
    }
    /// <summary>
    /// 从ab包中加载资源
    /// </summary>
    IEnumerator GetTextureInResPack(string packName, string path,GameObject callBackObj,string BackFun,bool isTestExits) {
        bool IfStream = false;
        string AllPath = Path.Combine(Application.persistentDataPath, path);
        string AllPathFile = string.Empty;
        if (!F_IsExitsFileInRes(path)) {
            IfStream = true;
            AllPath = Path.Combine(Application.streamingAssetsPath, path);
            AllPathFile = AllPath;
        } else {
            AllPathFile = "file://" + AllPath;
            // In test mode a copy in the resource path counts as present without being opened.
            if (isTestExits) {
                if (callBackObj != null) {
                    callBackObj.SendMessage(BackFun, "1");
                }
                yield break;
            }
        }
        Debug.Log("加载资源包路径为：" + AllPathFile);
        WWW bundle = new WWW(AllPathFile);
        yield return bundle;
        // assetBundle is null when the WWW load failed or the data is not a bundle, which leads to
        // the "-1" branch.
        if (bundle.assetBundle!=null)
        {
            // In test mode a StreamingAssets bundle is opened only to prove it loads, then
            // unloaded together with its assets.
            if (isTestExits) {
                bundle.assetBundle.Unload(true);
                if (callBackObj != null) {
                    callBackObj.SendMessage(BackFun, "1");
                }
            }
            else
            {
                //清除之前全部的资源
                F_CleanAllLoadResPack();
                if (!IfStream)
                {
                }
                //加载成功，保存到字典中
                if (!m_ResPack.ContainsKey(packName))
                {
                     m_ResPack.Add(packName, bundle.assetBundle);
                }
            
                if (callBackObj != null)
                {
                    callBackObj.SendMessage(BackFun, "1");
                }
            }
            
        }
        else
        {
            Debug.LogError("加载资源包" + packName + "失败，失败原因为：" + bundle.error + "包路径为：" + AllPathFile);
            if (callBackObj != null)
            {
                callBackObj.SendMessage(BackFun, "-1");
            }
        }
    }

    /// <summary>
    /// 是否已经加载资源包
    /// </summary>
    public bool F_IsLoadResPack(string name) {
        if (m_ResPack.ContainsKey(name)) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 判断资源包文件是否存在
    /// </summary>
    public bool F_IsExitsResPackFile(string packName) {
        // For example packName "c1" checks "ms/c1.assetbundle" under the resource path.
        string path = "ms/" + packName + ".assetbundle";
        return F_IsExitsFileInRes(path);
    }
    /// <summary>
    /// 获取贴图
    /// </summary>
    public Texture2D F_GetTextureInResPack(string packName, string ResName) {
        // The explicit cast throws if the asset exists but is not a Texture2D; a missing pack or
        // asset gives null and an error log.
        Texture2D ReturnValue = (Texture2D)getObjFromResPack(packName, ResName);
        if (ReturnValue != null) {
            return ReturnValue;
        } else {
            Debug.LogError("在资源包："+packName+"中没有找到图片：" + ResName);
            return null;
        }
    }
    /// <summary>
    /// 获取声效
    /// </summary>
    public AudioClip F_GetAudioClipInResPack(string packName, string ResName) {
        // As above, an asset of another type makes the cast throw, while a missing one returns
        // null.
        AudioClip ReturnValue = (AudioClip)getObjFromResPack(packName, ResName);
        if (ReturnValue != null) {
            return ReturnValue;
        } else {
            Debug.LogError("在资源包：" + packName + "中没有找到声效：" + ResName);
            return null;
        }
    }

    public string F_GetStringInResPack(string packName, string ResName) {
        // Returns the TextAsset's text, or null with an error log when the pack or asset is
        // missing.
        TextAsset text_=(TextAsset)getObjFromResPack(packName, ResName);
        if (text_ != null) {
            return text_.text;
        } else {
            Debug.LogError("在资源包：" + packName + "中没有找到配置文件：" + ResName);
            return null;
        }
    }
    UnityEngine.Object getObjFromResPack(string packName, string ResName) {
        if (m_ResPack.ContainsKey(packName)) {
            // Load returns null for a name absent from the bundle, which falls through to the null
            // below.
            UnityEngine.Object Obj = m_ResPack[packName].Load(ResName);
            if (Obj != null) {
                return Obj;
            }
        }
        return null;
    }
    /// <summary>
    /// 清除所有加载过的资源包
    /// </summary>
    public void F_CleanAllLoadResPack() {
        foreach (KeyValuePair<string, AssetBundle> item in m_ResPack) {
            // Unload(false) frees the bundle but leaves assets already loaded from it in use.
            item.Value.Unload(false);
        }
        m_ResPack.Clear();
    }
    #endregion
    #region 操作网络图片
    /// <summary>
    /// 是否已经存在文件
    /// </summary>
    public bool F_IsExitsFileInRes(string fileName) {
        // fileName is relative to the DB manager's resource path, e.g. "ms/c1.assetbundle".
        string pathName = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, fileName);
        return File.Exists(pathName);
    }
    public bool F_IsExitsFileInStream(string fileName) {
        string pathName = Path.Combine(m_ControlMgr.m_DBMgr.V_StreamPath, fileName);
        return File.Exists(pathName);
    }
    /// <summary>
    /// 保存图片
    /// </summary>
    public void F_SaveImgFromTexture(string PathFile, Texture2D Tex) {
        if (Tex != null && !string.IsNullOrEmpty(PathFile)) {
            string pathDir=Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, PathFile);
            // The directory is everything before the last '/', so PathFile "head/1.png" creates
            // "head" under the resource path; a combined path with no '/' makes Substring throw.
            pathDir = pathDir.Substring(0, pathDir.LastIndexOf('/'));
            if (!Directory.Exists(pathDir)) {
                Directory.CreateDirectory(pathDir);
            }
            string pathName = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, PathFile);
            // Always encoded as PNG, whatever extension PathFile has.
            byte[] bytes = Tex.EncodeToPNG();
            File.WriteAllBytes(pathName, bytes);
        }
    }
    /// <summary>
    /// 获得本地的图片
    /// </summary>
    public Texture2D F_LoadImgFromResFile(string PathFile) {
        if (!string.IsNullOrEmpty(PathFile)) {
            string pathName = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, PathFile);

            // 32x32 is only a starting size; LoadImage resizes the texture to the decoded image.
            int width = 32;
            int height = 32;
            if (File.Exists(pathName)) {
                byte[] imageBytes = File.ReadAllBytes(pathName);

                Texture2D texture = new Texture2D(width, height, TextureFormat.ETC2_RGBA8, false);
                texture.LoadImage(imageBytes);
                return texture;
            }
        }
        return null;

    }
    /// <summary>
    /// 获得流内资源
    /// </summary>
    public Texture2D F_LoadImgFromStreamFile(string PathFile) {
        
        if (!string.IsNullOrEmpty(PathFile)) {
            // Same steps as F_LoadImgFromResFile, but relative to the stream path.
            string pathName = Path.Combine(m_ControlMgr.m_DBMgr.V_StreamPath, PathFile);
            int width = 32;
            int height = 32;
            if (File.Exists(pathName)) {
                byte[] imageBytes = File.ReadAllBytes(pathName);
                Texture2D texture = new Texture2D(width, height, TextureFormat.ETC2_RGBA8, false);
                texture.LoadImage(imageBytes);
                return texture;
            }
        }
        return null;
    }
    #endregion
    #region 操作文件
    public void F_ChangeResTime(string path) {

    }
    /// <summary>
    /// 取得日期
    /// </summary>
    public List<int> F_GetDateTime() {
        List<int> Vals = new List<int>();

        // Local date as year, month and day, the three-entry form F_SaveMissionRes stores and
        // F_DeleteFileNearRes turns back into a DateTime.
        DateTime ctime = System.DateTime.Now;
        Vals.Add(ctime.Year);
        Vals.Add(ctime.Month);
        Vals.Add(ctime.Day);
        return Vals;
    }
    /// <summary>
    /// 删除文件
    /// </summary>
    public bool F_DeleteFile(string pathName) {
        string AllPath = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, pathName);
        if (File.Exists(AllPath)) {
            FileInfo fi = new FileInfo(AllPath);
            fi.Delete();
            return true;
        }
        return false;
    }
    /// <summary>
    /// 删除路径下所有文件
    /// </summary>
    public void F_DelPathAllFile(string path) {
        // path is used as given, not joined to the resource path; only files directly inside are
        // deleted, subfolders stay.
        if (Directory.Exists(path) && Directory.GetFiles(path).Length > 0) {
            foreach (string file in Directory.GetFiles(path)) {
                File.Delete(file);
            }
        }

    }
    /// <summary>
    /// 删除某个路径下创建时间超过指定天数的文件
    /// </summary>
    public void F_DeleteFileNearActive(string path, float DayTime) {
        string AllPath = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, path);

        if (Directory.Exists(AllPath) && Directory.GetFiles(AllPath).Length > 0) {
            foreach (string file in Directory.GetFiles(AllPath)) {
                DateTime fileTime = Directory.GetCreationTime(file);
                // TotalDays is fractional, so DayTime 1.5 removes files created 36 hours or more
                // ago.
                if (DateTime.Now.Subtract(fileTime).TotalDays >= DayTime) {
                    File.Delete(file);
                }
            }
        }

    }
    /// <summary>
    /// 检查关卡文件是否存在，但是文件没有记录
    /// </summary>
    public void F_CheckResFileNoWrite() {
        string ResName = string.Empty;
        string pathName = string.Empty;
        List<int> NowDate = new List<int>();
        int ResId = 0;
        // Records today's date for each mission bundle under ms/ in the resource path that has no
        // date record yet, so such files take part in the age-based cleanup.
        for (int i = 0; i < m_ControlMgr.m_DBMgr.m_MissionDB.V_MissionNum; i++) {
            ResName = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(i).name;
            pathName = "ms/" + ResName + ".assetbundle";
            pathName = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, pathName);
            if (File.Exists(pathName)) {
                ResId = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoByIndex(i).Id;
                // A null key list is treated like one lacking this id: the date is saved either
                // way.
                if (m_ControlMgr.m_DBMgr.m_SettingDB.F_GetMissionResKey() != null) {
                    if (m_ControlMgr.m_DBMgr.m_SettingDB.F_GetMissionResKey().Contains(ResId)) {

                    } else {
                        NowDate = F_GetDateTime();
                        m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveMissionRes(ResId, NowDate);
                    }
                } else {
                    NowDate = F_GetDateTime();
                    m_ControlMgr.m_DBMgr.m_SettingDB.F_SaveMissionRes(ResId, NowDate);
                }
            }
        }
    }
    /// <summary>
    /// 检查关卡文件是否存在，并且日期设置
    /// </summary>
    public void F_DeleteFileNearRes(string path, float DayTime) {
        List<int> Reskeys = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetMissionResKey();
        List<int> ResTimeVals = new List<int>();
        string chapterName = string.Empty;
        string pathName = string.Empty;
        DateTime showTime;
        showTime = new DateTime();
        if (Reskeys != null) {
            foreach (int ResId in Reskeys) {
                ResTimeVals = m_ControlMgr.m_DBMgr.m_SettingDB.F_GetMissionRes(ResId);
                chapterName = string.Empty;
                // The stored list needs at least three entries; age counts from midnight of the
                // recorded day, so with DayTime 1 a file recorded on a day qualifies from the next
                // midnight on.
                showTime = new DateTime(ResTimeVals[0], ResTimeVals[1], ResTimeVals[2]);
                // An id without chapter info leaves the name empty, giving "<path>/.assetbundle";
                // when no such file exists the record is dropped below.
                if (m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById(ResId) != null) {
                    chapterName = m_ControlMgr.m_DBMgr.m_MissionDB.F_GetChapterInfoById(ResId).name;
                }
                pathName = path + "/" + chapterName + ".assetbundle";
                pathName = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, pathName);
                // The record is removed with the file once old enough, and removed on its own
                // whatever its age if the file is gone.
                if (File.Exists(pathName)) {

                    if (DateTime.Now.Subtract(showTime).TotalDays >= DayTime) {
                        File.Delete(pathName);
                        m_ControlMgr.m_DBMgr.m_SettingDB.F_DelMissionRes(ResId);
                    }
                } else {
                    m_ControlMgr.m_DBMgr.m_SettingDB.F_DelMissionRes(ResId);
                }
            }
        }
    }
    #endregion
    #region 操作本地及远程文件
    /// <summary>
    /// 下载文件
    /// </summary>
    public void F_DownLoadFile(string url, string PathName, RequestCallbackStringTable DownFinsh = null) {
        // Fetches url with WWW and saves the image as PNG at PathName; DownFinsh gets "" only on
        // success, and nothing is called on an error or a null texture.
        StartCoroutine(DownImgToLocal(url, PathName, DownFinsh));

    }
    IEnumerator DownImgToLocal(string url, string FilePathName, RequestCallbackStringTable DownFinsh) {

        WWW web = new WWW(url);
        yield return web;
        if (web.error == null) {

            Texture2D newTexture = web.texture;
            if (newTexture != null) {

                F_SaveImgFromTexture(FilePathName, newTexture);
                if (DownFinsh != null) {
                    DownFinsh("");
                }
            }

        }
      
    }
    /// <summary>
    /// 下载资源包到本地
    /// </summary>
    public void F_StartDownLoadResPack(string URL, string FileName, string ResName,RequestCallbackStringTable DownFinsh = null)
    {
        
        // The worker thread takes its paths, URL and callback from these fields, so they are set
        // before the thread starts.
        m_DownFilePath = Path.Combine (m_ControlMgr.m_DBMgr.V_ResPath, FileName);
        m_DownFileTmpPath = m_DownFilePath + ".tmp";
        V_DownLoadName = ResName;
        DownFinsh_CallBack = DownFinsh;
        m_DownUrl = URL;
        V_FinshFileSize = 0;
        string FileDir = m_DownFilePath.Substring(0, m_DownFilePath.LastIndexOf('/'));
        if (!Directory.Exists (FileDir)) {
            Directory.CreateDirectory (FileDir);
        }
        Debug.LogError("下载文件路径为：" + m_DownFilePath);
        // Resume: OpenWrite starts at position 0, so seeking by the existing length from Current
        // moves to the end; a 4096-byte .tmp sets V_FinshFileSize to 4096 and new bytes follow it.
        if (File.Exists(m_DownFileTmpPath)) {
            m_DownLoadFileStream = File.OpenWrite(m_DownFileTmpPath);
            V_FinshFileSize = m_DownLoadFileStream.Length;
            Debug.LogError("找到之前下载过的文件，已经下载了：" + V_FinshFileSize);
            m_DownLoadFileStream.Seek(V_FinshFileSize, SeekOrigin.Current);
        }
        else {
            m_DownLoadFileStream = new FileStream(m_DownFileTmpPath, FileMode.Create);
            V_FinshFileSize = 0;
        }
        Thread t = new Thread(new ThreadStart(DownLoadingFun));

        // A background thread does not keep the process alive.
        t.IsBackground = true;
        t.Start();

        V_IsDownFile = true;
    }
    void DownLoadingFun() {
        try {

            // Runs on the worker thread: asks the FTP server for the file size, then retrieves
            // from the offset already saved, appending to the .tmp stream.
            Uri remoteUri = new Uri(m_DownUrl);
            FtpWebRequest lengthRequest = (FtpWebRequest)FtpWebRequest.Create(remoteUri);
            lengthRequest.Method = "SIZE";
            lengthRequest.Credentials = new NetworkCredential(m_FtpUserName, m_FtpPassWord);
            FtpWebResponse response = (FtpWebResponse)lengthRequest.GetResponse();

            V_DownFileSize = response.ContentLength;
            response.Close();
            m_FtpDownRequest = (FtpWebRequest)FtpWebRequest.Create(remoteUri);
            m_FtpDownRequest.Method = "RETR";
            // ContentOffset makes the server start at the byte already saved, matching the file
            // position set in F_StartDownLoadResPack.
            m_FtpDownRequest.ContentOffset = V_FinshFileSize;
            m_FtpDownRequest.UseBinary = true;
            m_FtpDownRequest.Credentials = new NetworkCredential(m_FtpUserName, m_FtpPassWord);
        }
        catch (Exception e) {
           
            // Failure closes the .tmp stream but keeps the file, so a later call resumes from its
            // length; the callback gets "0" on this worker thread.
            Debug.LogError("ftp下载错误：" + e.Message);
            m_DownLoadFileStream.Close();
            V_IsDownFile = false;
            if (DownFinsh_CallBack != null) {
                DownFinsh_CallBack("0");
            }
            return;

        }

        Debug.Log("获得文件大小为（mb）：" + V_DownFileSize);

        FtpWebResponse response2 = null;
        Stream ftpStream = null;
        try {
            response2 = (FtpWebResponse)m_FtpDownRequest.GetResponse();
            ftpStream = response2.GetResponseStream();


            int readLength;

            // Reads in 2048-byte chunks; each write adds to V_FinshFileSize, so 512000 of a
            // V_DownFileSize of 1024000 reads as half done.
            int bufferSize = 2048;
            byte[] buffer = new byte[bufferSize];
            readLength = ftpStream.Read(buffer, 0, bufferSize);

            while (readLength > 0) {

                m_DownLoadFileStream.Write(buffer, 0, readLength);
                V_FinshFileSize += readLength;

                readLength = ftpStream.Read(buffer, 0, bufferSize);
            }
        }
        catch (Exception e) {
            // A failure mid-transfer keeps what was written in the .tmp file for a later resume
            // and reports "0" like a failed setup.
            Debug.Log("下载过程中出错，错误信息为：" + e.Message);
            if (ftpStream != null) {
                ftpStream.Close();
            }
            m_DownLoadFileStream.Close();
            if (response2 != null) {
                response2.Close();
            }
            V_IsDownFile = false;
            if (DownFinsh_CallBack != null) {
                DownFinsh_CallBack("0");
            }
            return;
        }
    
        Debug.LogError("下载完成");
        ftpStream.Close();
        m_DownLoadFileStream.Close();
        response2.Close();
        // The streams are closed before the rename, and the final name appears only after a
        // complete transfer.
        File.Move(m_DownFileTmpPath, m_DownFilePath);
        Debug.LogError("移动文件完成");

        V_IsDownFile = false;
        // Success raises DownLoadComplete through the event manager from this worker thread;
        // DownFinsh_CallBack is not called.
        m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DownLoadComplete, null, null);
    }
    #endregion
    #region 加载辅助方法
    /// <summary>
    /// 初始化已经存在的关卡资源信息
    /// </summary>
    private void InitHasMissionResInfo() {
        // String 50010 from the DB holds entries separated by commas, e.g. "a,b" gives ["a","b"].
        string str = m_ControlMgr.m_DBMgr.F_GetStrById(50010);
        string[] missionIds = str.Split(',');
        m_HasMissionResName = new List<string>(missionIds);
    }
    /// <summary>
    /// 是否已经有关卡资源存在
    /// </summary>
    public bool F_IsHasMissionRes(string MissionName) {
        // Exact, case-sensitive match; false until Start has filled the list.
        if (m_HasMissionResName != null) {
            return m_HasMissionResName.Contains(MissionName);
        }
        return false;
    }
    #endregion

}
