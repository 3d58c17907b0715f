/*
 * Runs a startup patch process and serves asset and scene loading calls. StartProcess chains four
 * coroutines: fetch the patch index, load or download each patch list it names, hash-check the
 * saved files against those lists, then download the ones that are missing or differ. After that
 * it initializes the managers and moves the patch UI to its next scene. The steps share a
 * PatchIndex, a name-keyed dictionary and a download list, each filled by one step and read by the
 * next. Initialize must run before StartPatch, because it sets the base URL and creates the
 * dictionaries. Md5Hash supplies every hash that is compared, and PatchForm and PatchIndex give
 * the JSON shapes that LitJson parses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;
using System;
using LitJson;
using ObteVex;

/// <summary>
/// Lazily created singleton that reuses one MD5 object for every hash it computes.
/// </summary>
public sealed class Md5Hash
{
    private static Md5Hash m_Instance;
    private System.Security.Cryptography.MD5 m_Hasher;

    private Md5Hash()
    {
        m_Hasher = System.Security.Cryptography.MD5.Create();
    }

    public static Md5Hash GetInstance()
    {
        if (m_Instance == null)
        {
            m_Instance = new Md5Hash();
        }

        return (m_Instance);
    }

    /// <summary>
    /// Returns an empty string for a null or empty path or a missing file. Otherwise it returns 32
    /// uppercase hex characters (16 digest bytes, two characters each). Callers compare the result
    /// with == against hashes read from JSON, so those hashes must also be uppercase.
    /// </summary>
    public string GetHashCode(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return string.Empty;
        }

        if (!File.Exists(path))
        {
            return string.Empty;
        }

        System.Text.StringBuilder sb = new System.Text.StringBuilder();

        using (FileStream fs = File.OpenRead(path))
        {
            foreach (byte b in m_Hasher.ComputeHash(fs))
            {
                sb.Append(b.ToString("x2").ToLower());
            }
        }

        return sb.ToString().ToUpper();
    }
    /// <summary>
    /// Same uppercase hex format as GetHashCode, computed from bytes in memory; a null array gives
    /// an empty string.
    /// </summary>
    public string GetHashCodeInMemory(byte[] bData)
    {
        if(bData == null)
        {
            return string.Empty;
        }
        System.Text.StringBuilder sb = new System.Text.StringBuilder();


        byte[] hash = m_Hasher.ComputeHash(bData);
        foreach(byte b in hash)
        {
            sb.Append(b.ToString("x2").ToLower());
        }
        return sb.ToString().ToUpper();
    }
}

#region PATCH_FORM
public class PatchForm
{
    /// <summary>
    /// One entry of a patch list. JsonMapper fills these fields by name, so they must match the
    /// JSON keys.
    /// </summary>
    public class AssetBundleData
    {
        public string m_strVersion = string.Empty;
        public string m_strName = string.Empty;
        public string m_strHash = string.Empty;  

        /// <summary>
        /// Fills only the name and hash from a local file, so the version stays empty.
        /// </summary>
        public void SetData(FileInfo fileInfo)      
        {           
            m_strName = fileInfo.Name;
            m_strHash = Md5Hash.GetInstance().GetHashCode(fileInfo.FullName.Replace("\\", "/"));
        }
    }

    public List<AssetBundleData> m_datas = new List<AssetBundleData>();
}
#endregion

#region INDEX_FORM
/// <summary>
/// The patch index: each Data pairs a patch-list file name, held in m_strVersion, with the expected
/// hash of that file.
/// </summary>
public class PatchIndex
{
    public class Data
    {
        public string m_strVersion = string.Empty;
        public string m_strHash = string.Empty;
    }
    public List<Data> m_strDatas;
}
#endregion


public class AssetBundleManager : BaseManager
{
    private string m_strUrl = string.Empty;
    private Dictionary<string, string> m_dicAssetbundleScenePaths = null;
    private Dictionary<string, string> m_dicAssetbundlePaths = null;
    private Dictionary<string, AssetBundle> m_dicLoadedAssetbundles = null;
    private static AssetBundleManager m_Instance = null;

    private static AssetBundleManifest m_AssetBundleManifest = null;
    private AssetBundle AssetBundleBinary = null;


    /// <summary>
    /// With a MainManager present, the manager is added as a component on the object that
    /// CreateManager returns; otherwise it is built with new.
    /// </summary>
    public static AssetBundleManager instance
    {
        get
        {
            if (m_Instance == null)
            {
                if (MainManager.instance != null)
                {
                    m_Instance = CreateManager(typeof(AssetBundleManager).Name).AddComponent<AssetBundleManager>();
                }
                else
                {
                    m_Instance = new AssetBundleManager();
                }

            }
            return m_Instance;
        }

    }

    public override void Initialize()
    {
        // Picks the base patch URL: the private-subnet server when the server IP has that prefix,
        // otherwise the host from the environment variable if it is set, with a fixed fallback
        // when it is not.
        if(NetworkManager.instance.m_strServerIp.Contains("192.168.1") == false)
        {
            string strHost = System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
            m_strUrl = strHost != null ? "http://" + strHost + "/patch" : "https://patch.example/patch";
        }
        else
        {
            m_strUrl = "https://192.168.1.99/patch";
        }
        m_dicAssetbundlePaths = new Dictionary<string, string>();
        m_dicAssetbundleScenePaths = new Dictionary<string, string>();
        m_dicLoadedAssetbundles = new Dictionary<string, AssetBundle>();
    }

    public void StartPatch()
    {
        // MainManager hosts the coroutine, so the patch run lives only as long as MainManager
        // does.
        MainManager.instance.StartCoroutine(StartProcess());
    }


    #region 테스트용 
    public UnityEngine.Object Tmp_GetObjectInAssetbundle(string strPath)
    {
        return Resources.Load(strPath);
    }
    #endregion


    //잠시 패치 체크 로딩하지 않게 
    public UnityEngine.Object GetObjectInAssetbundle(string strPath)
    {
        return Resources.Load(strPath);
    }
    /// <summary>
    /// Loads a scene by name through SceneManager directly and does not go through any bundle.
    /// </summary>
    public AsyncOperation LoadLevelInAssetbundles(string strLevelName)
    {
        return UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(strLevelName);
    }

    public IEnumerator LoadLevelSceneAssetbundle(string strLevelName, SceneManager.eGAMEMODE gamemode)
    {
        // Yields once before starting the load, so the level loads on a later frame.
        yield return new WaitForSeconds(0.0f);
        // Stores the async operation on the map manager in game and on the lobby manager
        // elsewhere, so that manager can track progress.
        if (LoadingManager.instance.flow == eMAIN_FLOW.eINGAME)
        {
            MapManager.instance.async = LoadLevelInAssetbundles(strLevelName);
        }
        else
        {
            MyLobbyManager.instance.m_async = LoadLevelInAssetbundles(strLevelName);
        }
    }


    public void LoadManifest(string Assetbundlepath, string strAssetbundleScenePath, string bundlename, string strLevelName)
    {


        string[] strArray = Assetbundlepath.Split(new char[] { '/' });
        string strTest = string.Empty;
        for (int i = 0; i < strArray.Length; i++)
        {
            strTest = strTest.Insert(strTest.Length, strArray[i]);
        }


        // Opens the manifest bundle, takes its AssetBundleManifest, and then unloads the container
        // with false so the manifest object stays usable.
        AssetBundle abScene = AssetBundle.LoadFromFile(Assetbundlepath);
        AssetBundleManifest ABManifest = (AssetBundleManifest)abScene.LoadAsset("AssetBundleManifest", typeof(AssetBundleManifest));
        abScene.Unload(false);



        // Needs at least one dependency, because index 0 is read below.
        string[] dependePath = ABManifest.GetAllDependencies(bundlename);


        // Builds each dependency path from the scene path by swapping names. For example,
        // ".../town.ab" with dependencies "a" and "b" becomes ".../a" and then ".../b". Replace
        // changes every occurrence, so the name being swapped should appear in the path only as
        // the file name.
        string tmp = strAssetbundleScenePath.Replace(bundlename, dependePath[0]);

        for (int i = 0; i < dependePath.Length; i++)
        {
            if (i > 0)
            {
                tmp = tmp.Replace(dependePath[i - 1], dependePath[i]);
            }
            AssetBundle abTemp = AssetBundle.LoadFromFile(tmp);
            // Add throws if the same path is loaded again before UnloadAssetbundle clears the
            // dictionary.
            m_dicLoadedAssetbundles.Add(tmp, abTemp);
        }
    }
    public void UnloadAssetbundle()
    {
        foreach (KeyValuePair<string, AssetBundle> ele in m_dicLoadedAssetbundles)
        {
            // Unload(false) frees each bundle but keeps objects already loaded from it.
            ele.Value.Unload(false);
        }
        m_dicLoadedAssetbundles.Clear();
        m_dicLoadedAssetbundles = null;
        m_dicLoadedAssetbundles = new Dictionary<string, AssetBundle>();
    }
    private IEnumerator StartProcess()
    {
        yield return new WaitForSeconds(0.0f);
        // Assumes the current scene is the patch UI; the cast throws otherwise.
        UI_Patch patchUI = (UI_Patch)SceneManager.instance.GetCurrentScene();
        PatchIndex patchIndex = new PatchIndex();
        Dictionary<string, PatchForm.AssetBundleData> patchDatas = new Dictionary<string, PatchForm.AssetBundleData>();
        List<PatchForm.AssetBundleData> downloadList = new List<PatchForm.AssetBundleData>();
        // Order matters: the index feeds the patch lists, the lists feed the hash check, and the
        // hash check feeds the downloads.
        yield return GetPatchlistIndex(patchUI, patchIndex);
        yield return CheckPatchList(patchDatas, patchUI, patchIndex);
        yield return CheckDownloadList(downloadList, patchUI, patchDatas);
        yield return DownloadResources(patchUI, downloadList);
        MainManager.instance.InitManagers();
        patchUI.GoNextScene();
    }

   string GetTargetFolder()
    {
        // Fixed platform folder, used in every URL built below.
        return "android";
    }

    string GetSavedFilePath(PatchForm.AssetBundleData patchData)
    {
        // Drops the first '/' segment of the version and keeps the rest under "resources".
        // "v1/pack" gives ".../resources/pack/name". A version with no '/' splits to empty parts,
        // which gives ".../resources/name".
        string[] splitPaths = patchData.m_strVersion.Split('/');
        string strBasePath = Application.persistentDataPath;
        string strPatchVersion = "resources" + Regex.Split(patchData.m_strVersion, splitPaths[0])[1];
        string strFileName = patchData.m_strName;
        return string.Format("{0}/{1}/{2}", strBasePath, strPatchVersion, strFileName);
    }

    /// <summary>
    /// Reads the saved file through a file URL and loads it as a bundle from memory. The result
    /// goes into AssetBundleBinary, not into the dictionaries.
    /// </summary>
    IEnumerator GetAssetBinary(string strSavedfilePath)
    {
       
            string path2 = "file:///" + strSavedfilePath;
            WWW www = new WWW(path2);
            yield return www;
            AssetBundleCreateRequest acr = AssetBundle.LoadFromMemoryAsync(www.bytes);
            yield return acr;
            AssetBundleBinary = acr.assetBundle;
       
    }

    Dictionary<string, string> GetAllAssetBundlePath(Dictionary<string, PatchForm.AssetBundleData> patchList)
    {
        Dictionary<string, string> a_dicAssetbundlePaths = new Dictionary<string, string>();
        foreach (KeyValuePair<string, PatchForm.AssetBundleData> kPair in patchList)
        {
            string strSavedfilePath = GetSavedFilePath(kPair.Value);
            // Only ".uab" files are opened here; ".ab" scene bundles are handled by
            // GetSceneAssetBundlePath.
            if (strSavedfilePath.Contains(".uab"))
            {
                AssetBundle ab = AssetBundle.LoadFromFile(strSavedfilePath);
                for (int i = 0; i < ab.GetAllAssetNames().Length; i++)
                {
                    // Turns an asset name into a lookup key by cutting the prefix and extension.
                    // "assets/resourcedownloadfiles/ui/button.prefab" becomes "ui/button". Every
                    // asset name must contain one of the two prefixes, or index 1 is out of range.
                    string strPath = ab.GetAllAssetNames()[i];

                    string _strPath = string.Empty;

                    if (strPath.Contains("resourcedependencies/"))
                    {
                        _strPath = Regex.Split(strPath, "assets/resourcedependencies/")[1];
                        _strPath = _strPath.Split('.')[0];
                    }
                    else
                    {
                        _strPath = Regex.Split(strPath, "assets/resourcedownloadfiles/")[1];
                        _strPath = _strPath.Split('.')[0];
                    }
                    // Indexer assignment, so a key found in a later bundle replaces an earlier
                    // one.
                    a_dicAssetbundlePaths[_strPath] = strSavedfilePath;
                }
                // Unload(true) also destroys any objects loaded from the bundle, since it is
                // opened only to read names.
                ab.Unload(true);
            }
        }
        return a_dicAssetbundlePaths;
    }

    Dictionary<string, string> GetSceneAssetBundlePath(Dictionary<string, PatchForm.AssetBundleData> patchList)
    {
        Dictionary<string, string> a_dicAssetbundlePaths = new Dictionary<string, string>();
        foreach (KeyValuePair<string, PatchForm.AssetBundleData> kPair in patchList)
        {
            string strSavedfilePath = GetSavedFilePath(kPair.Value);
            if (strSavedfilePath.Contains(".ab"))
            {
                string[] splitPath = strSavedfilePath.Split('/');
                // The key is the file name without ".ab", title-cased with the current culture:
                // "lobby.ab" gives "Lobby". Add throws if two files produce the same title.
                string strTitleOrigin = splitPath[splitPath.Length - 1].Replace(".ab", string.Empty);
                CultureInfo culture = CultureInfo.CurrentCulture;
                TextInfo textInfo = culture.TextInfo;

                string strTitle = textInfo.ToTitleCase(strTitleOrigin);

                a_dicAssetbundlePaths.Add(strTitle, strSavedfilePath);
            }
        }
        return a_dicAssetbundlePaths;
    }
    IEnumerator GetPatchlistIndex(UI_Patch patchUI, PatchIndex patchIndex)
    {
        WWW www = new WWW(string.Format("{0}/{1}/{2}", m_strUrl, GetTargetFolder(), "index"));
        patchUI.SetText("패치 목록 확인중");
        patchUI.SetProgress(0, 1);

        yield return www;
        // On a failed request the index becomes an empty list, so the later steps do nothing and
        // the run still goes on to InitManagers.
        if (!string.IsNullOrEmpty(www.error))
        {
            patchIndex.m_strDatas = new List<PatchIndex.Data>();
            yield break;
        }

        patchUI.SetProgress(1, 1);
        string strJson = System.Text.Encoding.UTF8.GetString(www.bytes);
        // Keeps only the list from the parsed index and assigns it to the PatchIndex shared with
        // the next step.
        patchIndex.m_strDatas = JsonMapper.ToObject<PatchIndex>(strJson).m_strDatas;
    }

    IEnumerator CheckPatchList(Dictionary<string, PatchForm.AssetBundleData> patchDatas, UI_Patch patchUI, PatchIndex patchIndex)
    {
        string strTargetFolder = GetTargetFolder();

        for (int i = 0; i < patchIndex.m_strDatas.Count; i++)
        {
            patchUI.SetText("패치리스트 체크중");
            patchUI.SetProgress(i + 1, patchIndex.m_strDatas.Count);

            string strVersion = patchIndex.m_strDatas[i].m_strVersion;
            FileInfo fiPatchlist = new FileInfo(Application.persistentDataPath + "/resources/" + strVersion);

            // A patch list is downloaded only when the local copy is missing or its hash differs
            // from the index entry.
            if (IsNeedDownload(fiPatchlist, patchIndex.m_strDatas[i]))
            {
                WWW www = new WWW(string.Format("{0}/{1}/{2}/{3}", m_strUrl, strTargetFolder, "patchlists", strVersion));

                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    www = null;
                    // A failed list download is skipped, so none of its entries are merged.
                    continue;
                }
                byte[] bytes = www.bytes;
                string strData = System.Text.Encoding.UTF8.GetString(www.bytes);
                List<PatchForm.AssetBundleData> loadedData = JsonMapper.ToObject<PatchForm>(strData).m_datas;
                AddPatchDatas(ref patchDatas, loadedData);
                // Saves the raw list under resources/ so the next run can read it locally if the
                // hash then matches.
                WriteFile(@"resources/", strVersion, FileMode.CreateNew, www.bytes);



                www = null;
            }
            else
            {

                // Up to date, so the saved list is parsed from disk instead of being fetched
                // again.
                StreamReader sr = new StreamReader(fiPatchlist.OpenRead());
                List<PatchForm.AssetBundleData> loadedData = JsonMapper.ToObject<PatchForm>((sr.ReadToEnd())).m_datas;
                AddPatchDatas(ref patchDatas, loadedData);
            }
        }
    }

    /// <summary>
    /// Keyed by bundle name, so an entry from a later patch list replaces an earlier one. Index
    /// order therefore decides which version wins.
    /// </summary>
    void AddPatchDatas(ref Dictionary<string, PatchForm.AssetBundleData> patchDatas, List<PatchForm.AssetBundleData> loadedData)
    {
        for (int i = 0; i < loadedData.Count; i++)
        {
            if (patchDatas.ContainsKey(loadedData[i].m_strName))
            {
                patchDatas[loadedData[i].m_strName] = loadedData[i];
            }
            else
            {
                patchDatas.Add(loadedData[i].m_strName, loadedData[i]);
            }
        }
    }

    bool IsNeedDownload(FileInfo fi, PatchIndex.Data data)
    {
        if (fi.Exists)
        {
            // The comparison is ordinal and case-sensitive, which is why Md5Hash returns
            // uppercase.
            string strHash = Md5Hash.GetInstance().GetHashCode(fi.FullName);
            if (strHash == data.m_strHash)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            return true;
        }
    }

    //위변조 체크    
    IEnumerator CheckDownloadList(List<PatchForm.AssetBundleData> downloadList, UI_Patch patchUI, Dictionary<string, PatchForm.AssetBundleData> patchDatas)
    {
        // Queues each entry whose saved file is missing or whose MD5 differs from the listed hash.
        // It yields once per entry so the UI can repaint.
        patchUI.SetText("위변조 체크중");
        patchUI.SetProgress(0, 1);

        int nIndex = 0;
        

        foreach (KeyValuePair<string, PatchForm.AssetBundleData> data in patchDatas)
        {
            string strSavedFilePath = GetSavedFilePath(data.Value);
            FileInfo fi = new FileInfo(strSavedFilePath);

            if (fi.Exists)
            {
                string strHash = Md5Hash.GetInstance().GetHashCode(strSavedFilePath);

                if (data.Value.m_strHash != strHash)
                {
                    downloadList.Add(data.Value);
                }
            }
            else if (fi.Exists == false)
            {
                downloadList.Add(data.Value);
            }

            // Post-increment makes the reported progress run from 0 up to Count-1.
            patchUI.SetProgress(nIndex++, patchDatas.Count);
            yield return true;
        }

    }

    //로드 리소스 
    IEnumerator DownloadResources(UI_Patch patchUI, List<PatchForm.AssetBundleData> downloadList)
    {
        string strTargetFolder = GetTargetFolder();
        for (int i = 0; i < downloadList.Count; i++)
        {
            PatchForm.AssetBundleData data = downloadList[i];
            // The download URL includes the version folder, but the file is written to
            // persistentDataPath/resources/name.
            string strDownloadPath = string.Format("{0}/{1}/{2}/{3}/{4}", m_strUrl, strTargetFolder, "resources", data.m_strVersion, data.m_strName);


            // With 3 files, i=0 shows "33.33% (1/3)", and the last file shows "100% (3/3)".
            patchUI.SetText(string.Format("{0} {1}% ({2}/{3})", "리소스 다운로드중", ((i + 1) * 100.0 / downloadList.Count).ToString("#.##"), i + 1, downloadList.Count));
            patchUI.SetProgress(i + 1, downloadList.Count);

            using (WWW www = new WWW(strDownloadPath))
            {
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    // A failed download is skipped without a retry, so that file stays missing
                    // until the next run checks again.
                    continue;
                }
                WriteFile("resources", data.m_strName, FileMode.CreateNew, www.bytes);
            }
        }
    }

    void WriteFile(string strPath, string strFileName, FileMode fileMode, byte[] bytes)
    {

        // Creates the target folder under persistentDataPath if it does not exist yet.
        DirectoryInfo di = new DirectoryInfo(Application.persistentDataPath + "/" + strPath);

        if (di.Exists == false)
        {
            di.Create();
        }

        string strFilePath = Application.persistentDataPath + "/" + strPath + "/" + strFileName;
        // The file is written only when the combined path still resolves inside the target folder.
        // A name such as "../x" resolves outside it and is dropped.
        if (IsPathInsideFolder(strFilePath, di.FullName) == false)
        {
            return;
        }

        // FileMode.Create overwrites any existing file with the new bytes.
        FileStream fs = new FileStream(strFilePath, FileMode.Create);
        BinaryWriter ws = new BinaryWriter(fs);
        ws.Write(bytes);
        ws.Close();
        fs.Close();
    }

    private static bool IsPathInsideFolder(string strFilePath, string strFolder)
    {
        // Appends a separator so that a sibling folder such as "resourcesX" does not pass as being
        // inside "resources". The comparison is ordinal.
        string strBase = Path.GetFullPath(strFolder).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
        return Path.GetFullPath(strFilePath).StartsWith(strBase, StringComparison.Ordinal);
    }

}
