/*
 * Holds score and star records keyed by model value and level in a list, and saves or loads the
 * whole list as UTF-8 XML through EasySave with encryption enabled. Loading happens in both
 * constructors; InitLevelData seeds 240 zeroed items and saves when no file was found. Updates go
 * through SetNewItem, which only ever raises a score or star, and reach storage only through
 * SaveDataToFile.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using System.Text;
using System;

public class LevelsData
{
	private string filePathName;
	private string shortFileName;
	private List<dataItem> myList = new List<dataItem>();
	
	public LevelsData()
	{
		filePathName = Application.persistentDataPath + "/levelsdata.dat";
		shortFileName = "levelsdata.dat";
		
		// These are static settings on EasySave, so they hold for every later EasySave call, not
		// just this object's.
		EasySave.encryptionOn = true;
		EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;
		
		LoadDataFromFile();
	}
	
	public LevelsData(string fileName)
	{
		shortFileName = fileName;
		filePathName = Application.persistentDataPath + "/" + fileName;
		
		EasySave.encryptionOn = true;
		EasySave.encryptionPassword = Const.FILE_ENCRYPT_PASSWD;
		LoadDataFromFile();
	}
	
	public List<dataItem> MyList
	{
		get{
			return myList;
		}
		set{
			myList = value;
		}
	}
	
    public void InitLevelData()
	{
		// Seeding appends to whatever the constructor loaded; the outer loop is the model value, 0
		// to 2, and the inner loop is the level, 0 to 79.
		if(!InitDataWithFileName())
		{
			for(int i = 0; i < 3; i ++)
			{
				ulong sc = 0;
				for(int j = 0; j < 80; j ++)
				{
					AddNewItem(i, j, sc, 0);
				}
			}
			
			SaveDataToFile();
		}
	}
	
	
	public dataItem GetDataItem(int level)
	{
		dataItem item = null;
		// level is used as a list position: seeded index 170 is model 2, level 10. A position at
		// or past Count gives null.
		if(MyList != null && MyList.Count > level)
		{
			item = MyList[level];
		}
		
		return item;
	}
	
    private bool FileIsExistsAtPath(string fullFilePathName)
	{
		FileInfo file = new FileInfo(fullFilePathName);
		if (file.Exists){
			return true;
		}
		
		return false;
	}
	
	
    public void AddNewItem(int model, int level, ulong score, int star)
	{
		dataItem newItem = new dataItem(model, level, score, star);
		
		MyList.Add(newItem);
	}
	
	public void SetNewItem(int model, int level, ulong score, int star)
	{
		int listLength = MyList.Count;
		
		// The whole list is scanned and every item with the same model and level is raised. The
		// score and star are each kept at their maximum independently.
		if(level < listLength)
		{
			for(int i = 0; i < listLength; i ++)
			{
				if(MyList[i].model == model && MyList[i].level == level)
				{
					if(MyList[i].score < score)
					{
						MyList[i].score = score;
					}
					
					if(MyList[i].star < star)
					{
						MyList[i].star = star;
					}
				}
			}
		}
	}
	
	
	public bool SaveDataToFile(string fileName = "")
	{
		if(string.Empty != fileName)
		{
			filePathName = Application.persistentDataPath + "/" + fileName;
		}
		
		return CreateNewDataToFile();
	}
	
	
	public bool InitDataWithFileName()
	{
		bool flag = false;
		
		flag = FileIsExistsAtPath(filePathName);
		// A missing file triggers a write of the current, possibly empty, list, and false then
		// tells InitLevelData to seed.
		if(flag)
		{
			if(!LoadDataFromFile())
			{
				CreateNewDataToFile();
			}
		}else{
			CreateNewDataToFile();
		}
		
		return flag;
	}
	
	private string UTF8ByteArrayToString(byte[] characters) 
	{
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return constructedString;
	}
	
	private byte[] StringToUTF8ByteArray(string pXmlString) 
	{
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}
	
	
	private string SerializeObject(object pObject) 
	{
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(List<dataItem>));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		
		return XmlizedString;
	}
	
	
	private object DeserializeObject(string pXmlizedString) 
	{
		XmlSerializer xs = new XmlSerializer(typeof(List<dataItem>));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlReaderSettings settings = new XmlReaderSettings();
		settings.ProhibitDtd = true;
		return xs.Deserialize(XmlReader.Create(memoryStream, settings));
	}
	
	
	private bool CreateNewDataToFile () 
	{
		try {
			EasySave.saveString(SerializeObject(MyList), shortFileName);
		} catch (Exception e) {
			Debug.LogError(e.Message);
			return false;
		}
		
		return true;
	}
	
	
	private bool LoadDataFromFile() 
	{
		string str = EasySave.loadString(shortFileName);
		
		try{
			// Any deserialisation error is logged and MyList keeps its earlier contents.
			MyList = (List<dataItem>)DeserializeObject(str);
		}catch(Exception e){
			Debug.LogError(e.Message);
			return false;
		}
		
		return true;
	}
	
	
	public class dataItem 
	{	
		public int  model;
		public int  level;
		public ulong   score;
		public int  star;
		public DateTime time;
		
		/// <summary>
		/// Required by XmlSerializer; the getter-only properties below are not written to the XML,
		/// only the public fields.
		/// </summary>
		public dataItem()
		{
			model = 0;
			level = 0;
			score = 0;
			star  = 0;
			time  = DateTime.Now;
		}
		
		public dataItem(int m, int l, ulong s, int t)
		{
			model = m;
			level = l;
			score = s;
			star  = t;
			time  = DateTime.Now;
		}
		
		public int getModel
		{
			get{
				return model;
			}
		}
		
		public int getLevel
		{
			get{
				return level;
			}
		}
		
		public ulong getScore
		{
			get{
				return score;
			}
		}
		
		public int getStar	
		{
			get{
				return star;
			}
		}
		
		public DateTime GetTime
		{
			get{
				return time;
			}
		}
		
		public string Description()
		{
			return "model=" + model + "score=" + score + " level=" + level + " star=" + star;
		}
	}
}
