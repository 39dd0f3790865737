/*
 * Stores and loads data under Application.persistentDataPath, with every file addressed as dir
 * plus fileName joined by "/". Writers create the directory, including any missing parent folders,
 * and overwrite an existing file. Readers return an empty string, default(T) or null when the file
 * is absent. The encrypted pair turns an object into JSON, then bytes, then
 * CommonEncoder.Compress, then CommonEncoder.Encrypt. Reading undoes those steps in reverse order,
 * so both sides need the same key and iv. Failures in the read and write methods are logged and
 * rethrown to the caller.
 */
using System;
using System.IO;
using LitJson;
using UnityEngine;

/// <summary>
/// ファイル入出力の処理のみ汎用化させクライアントとの依存をなくす
/// </summary>
public static class CommonFileManager
{
    public static void writeTextFile(string text, string dir, string fileName)
    {
        try{
            string folderName = Application.persistentDataPath + "/" + dir;
            //無ければディレクトリ作成
            if( !Directory.Exists(folderName) )
            {
                Directory.CreateDirectory(folderName);
            }
            File.WriteAllText(folderName + "/" + fileName, text);
        }
        catch(Exception e){
            Debug.Log("WRITE TEXT FILE FAILED!");
            throw e;
        }
    }
    public static string readTextFile(string dir, string fileName)
    {
        try{
            string path = Application.persistentDataPath + "/" + dir + "/" + fileName;
            // A missing file and an existing empty file both give string.Empty here.
            if( !File.Exists(path) ){
                return string.Empty;
            }
            return File.ReadAllText(path);
        }
        catch(Exception e){
            Debug.Log("READ TEXT FILE FAILED!");
            throw e;
        }
    }

    public static void writeJsonFile(object objData, string dir, string fileName)
    {
        try{
            string folderName = Application.persistentDataPath + "/" + dir;
            //無ければディレクトリ作成
            if( !Directory.Exists(folderName) )
            {
                Directory.CreateDirectory(folderName);
            }
            string json = LitJson.JsonMapper.ToJson(objData);
            File.WriteAllText(folderName + "/" + fileName, json);
        }
        catch(Exception e){
            Debug.Log("WRITE JSON FILE FAILED!");
            throw e;
        }
    }

    public static T readJsonFile<T>(string dir, string fileName)
    {
        try{
            string path = Application.persistentDataPath + "/" + dir + "/" + fileName;
            if( !File.Exists(path) ){
                // For a reference type T a missing file yields null, so callers must check before
                // use.
                return default(T);
            }
            string json = File.ReadAllText(path);
            return LitJson.JsonMapper.ToObject<T>(json);
        }
        catch(Exception e){
            Debug.Log("READ JSON FILE FAILED!");
            throw e;
        }
    }
    public static void writeBinFile(byte[] binData, string dir, string fileName)
    {
        try{
            string folderName = Application.persistentDataPath + "/" + dir;
            //無ければディレクトリ作成
            if( !Directory.Exists(folderName) )
            {
                Directory.CreateDirectory(folderName);
            }
            File.WriteAllBytes(folderName + "/" + fileName, binData);
        }
        catch(Exception e){
            Debug.Log("WRITE BIN FILE FAILED!");
            throw e;
        }
    }

    public static byte[] readBinFile(string dir, string fileName)
    {
        try{
            string path = Application.persistentDataPath + "/" + dir + "/" + fileName;
            if( !File.Exists(path) ){
                // Returns null rather than an empty array, so a missing file differs from an empty
                // one.
                return null;
            }
            return File.ReadAllBytes(path);
        }
        catch(Exception e){
            Debug.Log("READ BIN FILE FAILED!");
            throw e;
        }
    }

    public static void writeEncFile(object objData, string dir, string fileName, string key, string iv)
    {
        try{
            string folderName = Application.persistentDataPath + "/" + dir;
            //無ければディレクトリ作成
            if( !Directory.Exists(folderName) )
            {
                Directory.CreateDirectory(folderName);
            }

            // Dataトークン -> Json serialize
            string json = JsonMapper.ToJson(objData);
            // Json -> bin conversion
            byte[] jsonBin = CommonEncoder.utf2bin(json);
            // bin(Json) -> Gzip
            byte[] gzData = CommonEncoder.Compress(jsonBin);
            // AES(Gzip(Json))
            byte[] encData = CommonEncoder.Encrypt(key, iv, gzData);

            File.WriteAllBytes(folderName + "/" + fileName, encData);
        }
        catch(Exception e){
            Debug.Log("WRITE ENC FILE FILED!");
            throw e;
        }
    }

    public static T readEncFile<T>(string dir, string fileName, string key, string iv)
    {
        try{
            string path = Application.persistentDataPath + "/" + dir + "/" + fileName;
            if( !File.Exists(path) ){
                return default(T);
            }

            // load binary
            byte[] encData = File.ReadAllBytes(path);
            // AES decrypt
            encData = CommonEncoder.Decrypt(key, iv, encData);
            // Gzip decompress
            encData = CommonEncoder.Decompress(encData);
            // bin -> utf string
            string json = CommonEncoder.bin2utf(encData);
            // Dataクラス -> Json deserialize
            return JsonMapper.ToObject<T>(json);
        }
        catch(Exception e){
            Debug.Log("READ ENC FILE FILED!");
            throw e;
        }
    }

    public static bool fileExists(string dir, string fileName)
    {
        return File.Exists(Application.persistentDataPath + "/" + dir + "/" + fileName);
    }

    public static void delFile(string dir, string fileName)
    {
        // File.Delete does nothing when the file is missing but throws if the dir folder itself
        // does not exist.
        File.Delete(Application.persistentDataPath + "/" + dir + "/" + fileName);
    }

    public static bool dirExists(string dir)
    {
        return Directory.Exists(Application.persistentDataPath + "/" + dir);
    }

    public static void delDir(string dir)
    {
        // Deletes recursively, removing every file and subfolder, and throws when the folder is
        // absent.
        Directory.Delete(Application.persistentDataPath + "/" + dir, true);
    }

    //空き容量取得（単位MB）
    public static int StrageSize()
    {
        // Works only on Android: StatFs is created through the Java bridge for the file system
        // holding the cache path.
        AndroidJavaObject statFs = new AndroidJavaObject("android.os.StatFs", Application.temporaryCachePath);
        int EvailableCount = statFs.Call<int>("getAvailableBlocks");
        int blockSize = statFs.Call<int>("getBlockSize");
        // Dividing by 1024 before multiplying keeps the product within int range but drops partial
        // kilobytes. For example, 2,000,000 blocks of 4096 bytes give 2000000/1024 = 1953, times
        // 4096 = 7999488, divided by 1024 = 7812 MB.
        int AvailableBytes = EvailableCount / 1024 * blockSize / 1024;
        return AvailableBytes;
    }

}
