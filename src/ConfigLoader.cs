/*
 * Loads the player's save file, if one exists, and then four config files into memory streams, one
 * request at a time in a fixed order inside a coroutine. Other managers read these public streams
 * afterwards; for example, RecordManager deserializes recordStream. Once the last file is read,
 * the coroutine invokes GameManager's ConfigLoaded delegate, which is what starts the rest of the
 * game's managers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using System.Runtime.Serialization;
using System;
using System.IO;

//配置加载器
public class ConfigLoader : MonoBehaviour, IGameInterface
{
    public ManagerStatus Status { get; private set; }
    /// <summary>
    /// Stays null when no save file exists or reading it fails, and RecordManager then builds a new
    /// default record.
    /// </summary>
    public MemoryStream recordStream;
    public MemoryStream mapConfigStream;
    public MemoryStream unitConfigStream;
    public MemoryStream bulletConfigStream;
    public MemoryStream avgConfigStream;

    public void StartUp()
    {
        StartCoroutine(LoadRecordAndConfig());
    }

    /// <summary>
    /// Each yield on SendWebRequest suspends until that file is read, so the next request starts
    /// only after the previous one finishes.
    /// </summary>
    IEnumerator LoadRecordAndConfig()
    {
        string mapConfigPath = Application.streamingAssetsPath + ConfigLocation.MapConfig;
        string unitConfigPath = Application.streamingAssetsPath + ConfigLocation.UnitConfig;
        string bulletConfigPath = Application.streamingAssetsPath + ConfigLocation.BulletConfig;
        string avgConfigPath = Application.streamingAssetsPath + ConfigLocation.AVGConfigs;
        string path = "file:///" + Application.persistentDataPath + ConfigLocation.RecordDat;
        //读取的本地存档集合
        if (File.Exists(Application.persistentDataPath + ConfigLocation.RecordDat))
        {
            UnityWebRequest request = UnityWebRequest.Get(path);
            yield return request.SendWebRequest();

            // A failed save read is not fatal: recordStream is left null and startup continues as
            // on a first launch.
            if (!request.isHttpError && !request.isNetworkError)
            {
                //读取成功
                recordStream = new MemoryStream(request.downloadHandler.data);
            }
        }
        
        UnityWebRequest webRequest = UnityWebRequest.Get(mapConfigPath);
        yield return webRequest.SendWebRequest();

        //错误加载方式
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            // Unlike the save, each config file is required. Throwing here ends the coroutine, so
            // ConfigLoaded is never invoked and the other managers never start.
            throw new SerializationException("加载存档失败！" + mapConfigPath);
        }
        //读取成功
        mapConfigStream = new MemoryStream(webRequest.downloadHandler.data);
        webRequest = UnityWebRequest.Get(unitConfigPath);
        yield return webRequest.SendWebRequest();
        //错误加载方式
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            throw new SerializationException("加载存档失败！" + unitConfigPath);
        }
        //读取成功
        unitConfigStream = new MemoryStream(webRequest.downloadHandler.data);

        webRequest = UnityWebRequest.Get(bulletConfigPath);
        yield return webRequest.SendWebRequest();
        //错误加载方式
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            throw new SerializationException("加载存档失败！" + bulletConfigPath);
        }
        //读取成功
        bulletConfigStream = new MemoryStream(webRequest.downloadHandler.data);

        webRequest = UnityWebRequest.Get(avgConfigPath);
        yield return webRequest.SendWebRequest();
        //错误加载方式
        if (webRequest.isHttpError || webRequest.isNetworkError)
        {
            throw new SerializationException("加载存档失败！" + avgConfigPath);
        }
        //读取成功
        avgConfigStream = new MemoryStream(webRequest.downloadHandler.data);
        try
        {
            // Reached only after all four config streams are set, so ConfigLoaded handlers can
            // read any of them.
            GameManager.GetInstance().ConfigLoaded();
        }
        catch (Exception)
        {

        }
        yield return null;
    }

    public void UpdateData()
    {
        
    }
}
