/*
 * Writes any object to a file as Json and reads such a file back into a typed object, both through
 * Newtonsoft.Json. Neither method throws: every failure is printed to the console. A failed save
 * then simply stops, and a failed load returns default(T), so callers learn nothing beyond that
 * result.
 */
using System;
using System.IO;
using Newtonsoft.Json;

public class FileMgr
{
    /// <summary>
    /// 將物件序列化成Json格式並寫入文字檔
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="iPath"></param>
    /// <param name="iData"></param>
    public static void SaveJsonFile<T>(string iPath, T iData, Formatting iFormatting = Formatting.Indented)
    {
        // An empty or null path ends the save before serializing, so nothing is written and no
        // directory is created.
        if (string.IsNullOrEmpty(iPath))
        {
            Console.WriteLine("[Error] SaveJsonFile path is null or empty!");
            return;
        }

        String jsonStr;
        try
        {
            jsonStr = JsonConvert.SerializeObject(iData, iFormatting);
        }
        catch (Exception e)
        {
            Console.WriteLine("[Error] SaveJsonFile SerializeObject failed. Path:{0}", iPath);
            Console.WriteLine(e.ToString());
            return;

        }
      
        try
        {
            //確認路徑存在
            string dirPath = Path.GetDirectoryName(iPath);
            // A bare file name such as settings.json yields an empty directory part, so no folder
            // is created and the file is written relative to the current working directory.
            if (!string.IsNullOrEmpty(dirPath) && !Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }

            // This constructor overwrites an existing file rather than appending to it.
            using (StreamWriter sw = new StreamWriter(iPath))
            {
                sw.Write(jsonStr);
                sw.Flush();
            }     
        }
        catch (Exception e)
        {
            Console.WriteLine("[Error] SaveJsonFile failed. Path:{0} ", iPath); 
            Console.WriteLine(e.ToString());
        }
    }

    /// <summary>
    /// 讀取Json格式的文字檔並反序列化為物件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="iPath"></param>
    /// <returns></returns>
    public static T LoadJsonFile<T>(string iPath)
    {
        try
        {
            string filetext = null;
            // A null path also lands here, because File.Exists reports false for it.
            if(!File.Exists(iPath))
            {
                Console.WriteLine("[Error] LoadJsonFile Info: File not found Path:{0}", iPath);                    
                return default(T);
            }
            using (StreamReader file1 = new StreamReader(iPath))
            {
                filetext = file1.ReadToEnd();

            }
            // An empty file gives default(T) without calling the deserializer.
            if (!string.IsNullOrEmpty(filetext))
            {
                return JsonConvert.DeserializeObject<T>(filetext);
            }
            else
            {
                return default(T);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("[Error] LoadJsonFile Path:{0}", iPath);
            Console.WriteLine(e.ToString());
            return default(T);
        }
    }
}
