/*
 * A local high-score table kept as a score-sorted list of records. The list is stored through
 * EasySave as an XML string with encryption turned on. Both constructors load straight away, so a
 * fresh instance already holds what was saved. New scores are inserted, sorted in descending order
 * and cut to maxRecordCount. Nothing is written to disk until SaveDataToFile or
 * InitDataWithFileName is called. Records are written under shortFileName, while the existence
 * check in InitDataWithFileName uses the full path under Application.persistentDataPath.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Text;
using UnityEngine;

public class SyvolinLocalLeaderboard
{
    public List<LeaderboardItemRecord> MyList
    {
        get { return myList; }
        set { myList = value; }
    }
    private string filePathName;	// 文件名，该名字为几点的持久化数据名
    private string shortFileName;	// 文件名，该名字为几点的持久化数据名
    /// <summary>
    /// Upper limit on entries. AddNewRecord trims beyond it, and GetRankWithScore uses it to decide
    /// whether a new score still fits.
    /// </summary>
    private int maxRecordCount = 20;	// 排行榜最大条目数
    private List<LeaderboardItemRecord> myList = new List<LeaderboardItemRecord>();	// 本地排行榜条目列表

    public SyvolinLocalLeaderboard()
    {
        filePathName = Application.persistentDataPath + "/" + "data.dat";
        shortFileName = "data.dat";
        maxRecordCount = 20;
        // These EasySave settings are static, so they apply to every EasySave call made
        // afterwards, not only to this table.
        EasySave.encryptionOn = true;
        EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;
        LoadDataFromFile();
    }

    public SyvolinLocalLeaderboard(string fileName, int maxItemCount = 20)
    {
        shortFileName = fileName;
        filePathName = Application.persistentDataPath + "/" + fileName;
        maxRecordCount = maxItemCount;
        EasySave.encryptionOn = true;
        EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;
        LoadDataFromFile();
    }

    public ulong GetScoreByIndex(int index)
    {
        ulong s = 0;
        // An index past the end returns 0, which cannot be told apart from a stored score of 0.
        if (null != MyList && MyList.Count > index)
        {
            s = MyList[index].GetScore;
            Debug.Log("Score1=" + s);
        }
        else
        {
            Debug.Log("Score2=" + s);
            s = 0;
        }
        return s;
    }

    private bool FileIsExistsAtPath(string fullFilePathName)
    {
        FileInfo fi = new FileInfo(fullFilePathName);
        if (fi.Exists)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 根据排行榜存储，获取玩家输入分数的排名
    /// </summary>
    /// <returns>返回-1，则玩家输入分数未上榜；返回非-1的值，则玩家输入分数的排名值</returns>
    public int GetRankWithScore(ulong score)
    {
        int count = MyList.Count;
        for (int i = 0; i < count; ++i)
        {
            // The test is strictly greater than, so a tie ranks below the existing entry. For
            // stored scores [100, 80], a score of 80 passes neither entry and gets rank 2 if fewer
            // than maxRecordCount entries are stored.
            if (score > MyList[i].GetScore)
            {
                return i;
            }
        }
        if (count < maxRecordCount)
            return count;
        return -1;
    }

    /// <summary>
    /// 添加一个记录,名字默认为空
    /// </summary>
    public void AddNewRecord(ulong score, string name = "")
    {
        LeaderboardItemRecord record = new LeaderboardItemRecord(score, name);
        MyList.Add(record);
        // The comparer sorts by descending score. It does not fix the order among equal scores.
        MyList.Sort(new ItemRecordComparer());

        // 排行榜极值剔除
        if (MyList.Count > maxRecordCount)
        {
            // With maxRecordCount 20 and 21 entries after the add, this removes one entry at index
            // 20, the lowest score.
            MyList.RemoveRange(maxRecordCount, MyList.Count - maxRecordCount);
        }
    }

    /// <summary>
    /// 按照索引删除一个条目
    /// </summary>
    /// <param name="idx"></param>
    public void DelRecordByIndex(int idx)
    {
        if (idx < MyList.Count)
        {
            MyList.RemoveAt(idx);
        }
        // The list is re-sorted even when idx is out of range and nothing was removed.
        MyList.Sort(new ItemRecordComparer());
    }

    /// <summary>
    /// 持久化保存排行榜数据到磁盘
    /// </summary>
    public bool SaveDataToFile(string fileName = "")
    {
        // With the default empty argument the current file name is kept. Any other name becomes
        // the target for this and every later save and load.
        if (String.Empty != fileName)
        {
            filePathName = Application.persistentDataPath + "/" + fileName;
            shortFileName = fileName;
        }
        return CreateNewDataToFile();
    }

    /// <summary>
    /// 从磁盘加载数据到内存,引用对象为内存中的链表
    /// 仅仅在找到文件时才会更新数据，如果没找到文件则创建一个新文件。
    /// </summary>
    public bool InitDataWithFileName()
    {
        bool isFind = false;
        isFind = FileIsExistsAtPath(filePathName);
        if (isFind == true)
        {
            if (!LoadDataFromFile())
            {
                // 加载一个文件失败，则创建一个新文件
                CreateNewDataToFile();
            }
        }
        else
        {
            // 没有找到文件，则创建一个新文件
            CreateNewDataToFile();
        }
        // The return value tells whether the file existed, not whether loading or creating it
        // worked.
        return isFind;   // 仅在找到文件时返回true
    }

    #region 工具方法器

    // 辅助方法 - 按照UTF8转换-编码
    private string UTF8ByteArrayToString(byte[] characters)
    {

        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetString(characters);
    }

    // 工具方法-按照UTF8-解码
    private Byte[] StringToUTF8ByteArray(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        return encoding.GetBytes(pXmlString);
    }

    // 序列化为字符串
    private string SerializeObject(object pObject)
    {
        MemoryStream memoryStream = new MemoryStream();
        // The serializer is built for the list type, so the object passed in is expected to be the
        // record list.
        XmlSerializer xs = new XmlSerializer(typeof(List<LeaderboardItemRecord>));
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        xs.Serialize(xmlTextWriter, pObject);
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        return UTF8ByteArrayToString(memoryStream.ToArray());
    }

    // 反序列化
    private object DeserializeObject(string pXmlizedString)
    {
        XmlSerializer xs = new XmlSerializer(typeof(List<LeaderboardItemRecord>));
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        XmlReader xmlReader = XmlReader.Create(memoryStream, new XmlReaderSettings());
        return xs.Deserialize(xmlReader);
    }

    private bool CreateNewDataToFile()
    {
        try
        {
            // Any exception from serializing or saving is logged and reported as false, and the
            // in-memory list is left as it was.
            EasySave.saveString(SerializeObject(MyList), shortFileName);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }
        return true;
    }

    // 从文件中加载数据,仅仅在加载成功情况下才会返回true
    private bool LoadDataFromFile()
    {

        string text = EasySave.loadString(shortFileName);
        try
        {
            // If loading or parsing throws, MyList keeps its previous contents. On a fresh
            // instance that is the initial empty list.
            MyList = (List<LeaderboardItemRecord>)DeserializeObject(text);
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
            return false;
        }
        return true;
    }
    #endregion

    // 排行榜上的单个条目
    public class LeaderboardItemRecord
    {
        public ulong userScore;
        public string userName;
        public DateTime submitTime;

        /// <summary>
        /// The parameterless constructor is what XmlSerializer uses. Fields read from the file then
        /// overwrite these defaults, including submitTime.
        /// </summary>
        public LeaderboardItemRecord()
        {
            userScore = 0;
            userName = String.Empty;
            submitTime = DateTime.Now;
        }
        public LeaderboardItemRecord(ulong s, string n)
        {
            userScore = s;
            userName = n;
            submitTime = DateTime.Now;
        }

        public ulong GetScore
        {
            get { return userScore; }
        }

        public string GetName
        {
            get { return userName; }
        }

        public DateTime GetTime
        {
            get { return submitTime; }
        }

        public string Description()
        {
            return "score=" + userScore + " name=" + userName + " time=" + submitTime;
        }
    }

    // 针对排行榜，自定义注入式比较器
    public class ItemRecordComparer : IComparer<LeaderboardItemRecord>
    {
        // 针对分数值，倒序排列
        public int Compare(LeaderboardItemRecord a, LeaderboardItemRecord b)
        {
            // Arguments are reversed for descending order. With a=50 and b=90, 90.CompareTo(50) is
            // positive, so the 90 entry sorts first.
            return b.userScore.CompareTo(a.userScore);
        }
    }
}
