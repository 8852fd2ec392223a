/*
 * Keeps a list of score and star records, one per model value and level, in memory, and persists
 * it as XML through EasySave with encryption on. Both constructors load the saved list.
 * InitLevelData then checks the file and, when it was absent or unreadable, seeds 3 model values
 * by 80 levels with zero scores and saves them. SetNewItem raises stored bests in memory only, so
 * SaveDataToFile must follow for a change to persist.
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
		// filePathName is used only for the existence check; EasySave reads and writes under
		// shortFileName.
		filePathName = Application.persistentDataPath + "/levelsdata.dat";
		shortFileName = "levelsdata.dat";
		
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
		// InitDataWithFileName returns whether the file existed and loaded. A file that exists
		// but fails to load is seeded again like a missing one.
		if(!InitDataWithFileName())
		{
			
			for(int i = 0; i < 3; i ++)
			{
				for(int j = 0; j < 80; j ++)
				{
					AddNewItem(i, j, 0, 0);
				}
			}
			
			SaveDataToFile();
		}
	}
	
	//get
	public dataItem GetDataItem(int index)
	{
		dataItem item = null;
		// With the seeded order, index 85 is model 1, level 5. An index at or past Count returns
		// null.
		if(MyList != null && MyList.Count > index)
		{
			item = MyList[index];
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
		//model, level, score ,star
		dataItem newItem = new dataItem(model, level, score, star);
		
		MyList.Add(newItem);
	}
	
	public void SetNewItem(int model, int level, ulong score, int star)
	{
		int listLength = MyList.Count;
		
		// This compares level with the list length, so with 240 seeded items any level below 240
		// is searched. When no item matches the model and level, nothing is added.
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
		// A name changes the file that this and later saves and loads use.
		if(string.Empty != fileName)
		{
			filePathName = Application.persistentDataPath + "/" + fileName;	
			shortFileName = fileName;
		}
		
		return CreateNewDataToFile();
	}
	
	public bool InitDataWithFileName()
	{
		bool loaded = false;
		
		loaded = FileIsExistsAtPath(filePathName);
		if(loaded)
		{
			if(!LoadDataFromFile())
			{
				CreateNewDataToFile();
				loaded = false;
			}
		}else{
			CreateNewDataToFile();
		}
		
		return loaded;
	}
	
	private string UTF8ByteArrayToString(byte[] characters) 
	{
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetString(characters);
	}
	
	private byte[] StringToUTF8ByteArray(string pXmlString) 
	{
		UTF8Encoding encoding = new UTF8Encoding();
		return encoding.GetBytes(pXmlString);
	}
	
	private string SerializeObject(object pObject) 
	{
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(List<dataItem>));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		return UTF8ByteArrayToString(memoryStream.ToArray());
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
			EasySave.saveString(SerializeObject(this.MyList), shortFileName);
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
			// MyList is replaced only when deserialising succeeds, so on failure the previous list
			// stays and false is returned.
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
		/// XmlSerializer needs this parameterless constructor. On load it sets time to now, and the
		/// stored value then replaces it.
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
