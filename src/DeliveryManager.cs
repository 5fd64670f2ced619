/*
 * Tracks timed deliveries of weapon parts, keyed by weapon name and then part name, and stores
 * them in one binary file under the app's persistent data folder. The lazy Instance getter loads
 * that file or creates it. AddDelivery fills the table. Update moves parts whose arrival time has
 * passed into the arrived list, and AddToEquiptWaitingList then moves them one at a time to the
 * wait-to-equip list. SaveDeliveryData and ReadDeliveryData write and read the same sequence of
 * length-prefixed records, so their field order must stay in step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

public class DeliveryManager
{
	private const string DELIVERY_DATA_PATH = "test.txt";

	public List<DeliveryData> ArrivedPartList
	{
		get { return m_arrivedPartList; }
	}
	public List<DeliveryData> WaitToEquiptList
	{
		get { return m_waitToEquiptList; }
	}

	void Start()
    {
    }
	
	/// <summary>
	/// Does nothing while a mission is active. Each Delivering part whose remaining time is zero or
	/// negative is set to WaitToEquit and added to the arrived list. That state change keeps the
	/// same part from being added again on later calls.
	/// </summary>
	public void Update()
    {
		if (SingletonMonoBehaviour<Main>.Instance.MissionManager.IsMissionActive)
		{
			return;
		}
		
		foreach (var item in m_DeliveryTable)
		{
			string wname = item.Key;
			WeaponDeliveryData data = item.Value;
			foreach (var pitem in data.PartDeliveryDataTable)
			{
				string pname = pitem.Key;
				PartDeliveryData pdata = pitem.Value;
				if (pdata.DeliveryType == PartDeliveryData.ePartDeliveryType.Delivering)
				{
					TimeSpan ts = GetArriveTimeSpan(wname, pname, DateTime.Now);
					if (ts.Equals(TimeSpan.Zero) || ts.TotalSeconds<0)
                    {
						pdata.DeliveryType = PartDeliveryData.ePartDeliveryType.WaitToEquit;
						DeliveryData delayData = new DeliveryData(wname, pname, pdata);
						m_arrivedPartList.Add(delayData);
                    }
				}
			}
		}
	}

	public void InitDataTable()
    {
		string strPath = Application.persistentDataPath + "/" + DELIVERY_DATA_PATH;
		FileStream fs = new FileStream(strPath, FileMode.OpenOrCreate);
		// An empty file gets the current time as its recorded date and an initial save. The stream
		// is closed first because SaveDeliveryData opens the same path itself. Otherwise the file
		// is parsed, and the finally block closes the stream even if parsing throws.
		if (fs.Length == 0)
		{
			fs.Close();
			m_recordMaxDate = DateTime.Now;
			SaveDeliveryData();
		}
		else
		{
			try
			{
				ReadDeliveryData(fs);
			}
			finally
			{
				fs.Close();
			}
		}
	}

	public bool CheckArrived()
	{
		if (m_arrivedPartList.Count > 0)
		{
			return true;
		}
		return false;
	}

	public bool CheckEquiptWaiting()
	{
		if (m_waitToEquiptList.Count > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// If both the weapon and the part exist, marks the part WaitToEquit and adds a new record for
	/// it to the wait-to-equip list. Unknown names are ignored without a message.
	/// </summary>
	public void AddToArrivedList(string weapon_name, string part_name)
    {
		if (m_DeliveryTable.ContainsKey(weapon_name))
		{
			WeaponDeliveryData wdata = m_DeliveryTable[weapon_name];
			if (wdata.PartDeliveryDataTable.ContainsKey(part_name))
            {
				PartDeliveryData pdata = wdata.PartDeliveryDataTable[part_name];
				pdata.DeliveryType = PartDeliveryData.ePartDeliveryType.WaitToEquit;
				DeliveryData delayData = new DeliveryData(weapon_name,part_name,pdata);
				m_waitToEquiptList.Add(delayData);
            }
		}
    }
	/// <summary>
	/// Moves the entry at index 0 to the wait-to-equip list, so parts are handed over in the order
	/// Update found them. Does nothing when the arrived list is empty.
	/// </summary>
	public void AddToEquiptWaitingList()
	{
		if (m_arrivedPartList.Count > 0)
		{
			DeliveryData last = m_arrivedPartList[0];
			last.PartData.DeliveryType = PartDeliveryData.ePartDeliveryType.WaitToEquit;
			m_waitToEquiptList.Add(last);
			m_arrivedPartList.RemoveAt(0);
		}
	}

	/// <summary>
	/// Returns arrival time minus cur_date. A positive result is time still to wait and a negative
	/// one means the part is due. Example: started at 10:00 with 600 seconds and queried at 10:04,
	/// the result is +6 minutes. An unknown weapon or part returns TimeSpan.Zero, which Update also
	/// treats as arrived.
	/// </summary>
	public TimeSpan GetArriveTimeSpan(string weapon_name,string part_name,DateTime cur_date)
    {
		if (m_DeliveryTable.ContainsKey(weapon_name))
		{
			WeaponDeliveryData wdata = m_DeliveryTable[weapon_name];
			if (wdata != null)
			{
				PartDeliveryData pdata = wdata.GetPartData(part_name);
				if (pdata != null)
				{
					return new TimeSpan(pdata.GettingDate.Ticks - cur_date.Ticks);
				}
			}
		}
		return TimeSpan.Zero;
    }

	/// <summary>
	/// Time elapsed since the delivery started, measured against DateTime.Now. An unknown weapon or
	/// part gives TimeSpan.Zero.
	/// </summary>
	public TimeSpan GetDeliveryPartTimeSpan(string weapon_name, string part_name)
    {
		if (m_DeliveryTable.ContainsKey(weapon_name))
		{
			WeaponDeliveryData wdata = m_DeliveryTable[weapon_name];
			if (wdata != null)
			{
				PartDeliveryData pdata = wdata.GetPartData(part_name);
				if (pdata != null)
				{
					return new TimeSpan(DateTime.Now.Ticks - pdata.StartDate.Ticks);
				}
			}
		}
		return TimeSpan.Zero;
    }

	/// <summary>
	/// Creates the weapon entry on first use. If the part is already present, a message is logged
	/// and AddPartData keeps the existing entry, so the new date, duration and state are dropped.
	/// </summary>
	public void AddDelivery(string weapon_name,string part_name,DateTime date,int seconds_to_get,PartDeliveryData.ePartDeliveryType state = PartDeliveryData.ePartDeliveryType.Delivering)
    {
		if (!m_DeliveryTable.ContainsKey(weapon_name))
		{
			m_DeliveryTable.Add(weapon_name,new WeaponDeliveryData(weapon_name));
		}
		WeaponDeliveryData wdata = m_DeliveryTable[weapon_name];
		if (wdata.GetPartData(part_name) != null)
		{
			Debug.Log("this part is delivering,you cant upgrade this part during this time,check it!");
		}
		PartDeliveryData pdata = new PartDeliveryData(date,seconds_to_get,state);
		wdata.AddPartData(part_name,pdata);
	}
	public void RemoveDelivery(string weapon_name,string part_name)
	{
		if (m_DeliveryTable.ContainsKey(weapon_name))
		{
			WeaponDeliveryData wdata = m_DeliveryTable[weapon_name];
			if (wdata.PartDeliveryDataTable.ContainsKey(part_name))
			{
				wdata.PartDeliveryDataTable.Remove(part_name);
			}
			else
			{
				Debug.Log("there should have sth..");
			}
		}
	}


	//save and read delivery progress.
	public void SaveDeliveryData()
    {
		// Each item is written as a 4-byte length followed by its bytes. The order is the recorded
		// date string, the weapon count, and then for each weapon its name followed by its own
		// part block. Strings use Encoding.Default and DateTime.ToString, so reading needs the
		// same encoding and culture.
		string strPath = Application.persistentDataPath + "/" + DELIVERY_DATA_PATH;
		FileStream fs = new FileStream(strPath, FileMode.OpenOrCreate);

		//save date...
		string max_date = m_recordMaxDate.ToString();
		byte[] max_date_data = Encoding.Default.GetBytes(max_date);
		SaveToFile(fs, max_date_data);
		//save weapon count...
		byte[] count_data = BitConverter.GetBytes(m_DeliveryTable.Count);
		SaveToFile(fs, count_data);
		foreach (var wentry in m_DeliveryTable)
        {
			//save weapon name...
			string w = wentry.Key;
			byte[] w_data = Encoding.Default.GetBytes(w);
			SaveToFile(fs, w_data);
			//save weapon...
			WeaponDeliveryData wdata = wentry.Value;
			wdata.SaveDeliveryData(fs);
        }
		fs.Flush();
		fs.Close();
	}
	/// <summary>
	/// Reads from the start of the stream in the order SaveDeliveryData wrote it, and rebuilds the
	/// table through AddDelivery with each part's saved state.
	/// </summary>
	void ReadDeliveryData(FileStream file)
    {
		file.Seek(0, SeekOrigin.Begin);
		byte[] date_data = ReadFromFile(file);
		string date_str = Encoding.Default.GetString(date_data);
		m_recordMaxDate = DateTime.Parse(date_str);
		
		byte[] w_count_data = ReadFromFile(file);
		int w_count = BitConverter.ToInt32(w_count_data, 0);
		for (int w_i = 0; w_i < w_count; w_i++)
        {
			//w name,
			byte[] wname_data = ReadFromFile(file);
			string wname_str = Encoding.Default.GetString(wname_data);
			//p count
			byte[] p_count_data = ReadFromFile(file);
			int p_count = BitConverter.ToInt32(p_count_data, 0);
			for (int p_i = 0; p_i < p_count; p_i++)
            {
				//p name
				byte[] part_data = ReadFromFile(file);
				string part_str = Encoding.Default.GetString(part_data);
				//p date
				byte[] date_p_data = ReadFromFile(file);
				string date_p_str = Encoding.Default.GetString(date_p_data);
				DateTime date_p = DateTime.Parse(date_p_str);
				//p seconds
				byte[] s_p_data = ReadFromFile(file);
				int seconds = BitConverter.ToInt32(s_p_data, 0);
				//state
				byte[] state_p_data = ReadFromFile(file);
				PartDeliveryData.ePartDeliveryType state = (PartDeliveryData.ePartDeliveryType)BitConverter.ToInt32(state_p_data, 0);

				AddDelivery(wname_str, part_str, date_p, seconds, state);
			}
        }

		// Parts saved in the WaitToEquit state go back into the arrived list, so arrivals not yet
		// handed over survive a reload.
		foreach (var wentry in m_DeliveryTable)
		{
			string wname = wentry.Key;
			WeaponDeliveryData wdata = wentry.Value;
			foreach (var pentry in wdata.PartDeliveryDataTable)
			{
				string pname = pentry.Key;
				PartDeliveryData pdata = pentry.Value;
				if (pdata.DeliveryType == PartDeliveryData.ePartDeliveryType.WaitToEquit)
				{
					DeliveryData ddata = new DeliveryData(wname,pname,pdata);
					m_arrivedPartList.Add(ddata);
				}
			}
		}
    }

	public static void SaveToFile(FileStream file,byte[] data)
	{
		int length = data.Length;
		byte[] length_data = BitConverter.GetBytes(length);
		file.Write(length_data, 0, length_data.Length);
		file.Write(data, 0, length);
	}
	/// <summary>
	/// Reads a 4-byte length in machine byte order, as SaveToFile writes it, and then that many
	/// bytes. The stream must be positioned at a length prefix.
	/// </summary>
	static byte[] ReadFromFile(FileStream file)
	{
		byte[] bytes = new byte[4];
		int total_byte = 0;
		file.Read(bytes, 0, 4);
		total_byte = BitConverter.ToInt32(bytes, 0);
		byte[] data = new byte[total_byte];
		file.Read(data, 0, total_byte);
		return data;
	}

	/// <summary>
	/// PartData refers to the same object that is stored in the table, so state changes made
	/// through it show up in the table and in the next save.
	/// </summary>
	public class DeliveryData
	{
		public string WeaponName;
		public string PartName;
		public PartDeliveryData PartData;
		
		public DeliveryData(string wname, string pname, PartDeliveryData pd)
		{
			WeaponName = wname;
			PartName = pname;
			PartData = pd;
		}
	}

	/// <summary>
	/// Uses ts.Minutes, which is the minutes component and not the total. A value of 15 or more
	/// gives 12, 10 to 14 gives 9, 5 to 9 gives 6, 0 to 4 gives 3, and a negative value gives 0.
	/// Example: 1 hour 7 minutes has Minutes 7 and gives 6.
	/// </summary>
	public static int GetImmediatelyHCNeed(TimeSpan ts)
    {
        if (ts.Minutes >= 15)
        {
            return 12;
        }
        else if (ts.Minutes >= 10 && ts.Minutes < 15)
        {
            return 9;
        }
        else if (ts.Minutes >= 5 && ts.Minutes < 10)
        {
            return 6;
        }
        else if (ts.Minutes >= 0 && ts.Minutes < 5)
        {
            return 3;
        }
        return 0;
    }

	private DateTime m_recordMaxDate;
	private Dictionary<string, WeaponDeliveryData> m_DeliveryTable = new Dictionary<string, WeaponDeliveryData>();
	private List<DeliveryData> m_arrivedPartList = new List<DeliveryData>();
	private List<DeliveryData> m_waitToEquiptList = new List<DeliveryData>();

	
	private static DeliveryManager m_instance = null;
	/// <summary>
	/// Creates the single instance on first access and loads or initialises the file right away, so
	/// the first caller does the disk I/O.
	/// </summary>
	public static DeliveryManager Instance
	{
		get
		{
			if (m_instance == null)
			{
				m_instance = new DeliveryManager();
				m_instance.InitDataTable();
			}			
			return m_instance;
		}
	}
}


//part deliver data.
public class PartDeliveryData
{
	public enum ePartDeliveryType
	{
		Delivering,
		Arrived,
		WaitToEquit,
		Done
	}

	public ePartDeliveryType DeliveryType
	{
		get { return m_deliveryType; }
		set { m_deliveryType = value; }
	}
	public DateTime StartDate
	{
		get { return m_startDeliverDate; }
	}
	public DateTime GettingDate
	{
		get
		{
			return m_startDeliverDate.Add(m_timeSpanToGet);
		}
	}

	public PartDeliveryData(DateTime date, int seconds_to_get,ePartDeliveryType state = ePartDeliveryType.Delivering)
	{
		m_deliveryType = state;
		m_startDeliverDate = date;
		m_secondsToGet = seconds_to_get;
		// Ten million ticks make one second, and the long literals keep the product from
		// overflowing int. Example: 90 seconds gives 900,000,000 ticks.
		long sec = seconds_to_get * 1000L * 1000L * 10L;
		m_timeSpanToGet = new TimeSpan(sec);
    }

	//save and read delivery progress
	public void SaveDeliveryData(FileStream file)
	{
		// Writes the start date, the seconds and the state in that order, matching the reads in
		// DeliveryManager.ReadDeliveryData. The caller writes the part name before this.
		string str = m_startDeliverDate.ToString();
		byte[] data = Encoding.Default.GetBytes(str);
		DeliveryManager.SaveToFile(file, data);

		byte[] s_data = BitConverter.GetBytes(m_secondsToGet);
		DeliveryManager.SaveToFile(file, s_data);

		byte[] type_data = BitConverter.GetBytes((int)m_deliveryType);
		DeliveryManager.SaveToFile(file, type_data);
	}

	private int m_secondsToGet = 0;
	private ePartDeliveryType m_deliveryType;
	private DateTime m_startDeliverDate;
	private TimeSpan m_timeSpanToGet;
}


//weapon deliver data.
public class WeaponDeliveryData
{
	public string WeaponName
	{
		get { return m_weaponName; }
	}
	public Dictionary<string, PartDeliveryData> PartDeliveryDataTable
	{
		get { return m_partDeliveryDataTable; }
	}

	public WeaponDeliveryData(string weapon_name)
	{
		m_weaponName = weapon_name;
	}
	
	/// <summary>
	/// Keeps the first entry for a name. A duplicate is logged and ignored and does not replace it.
	/// </summary>
	public void AddPartData(string part_name, PartDeliveryData data)
	{
		if (m_partDeliveryDataTable.ContainsKey(part_name))
		{
			Debug.Log("this part has already been added to table :" + part_name
				+ "check it!");
		}
		else
		{
			m_partDeliveryDataTable.Add(part_name, data);
		}
	}

	public PartDeliveryData GetPartData(string part_name)
	{
		if (m_partDeliveryDataTable.ContainsKey(part_name))
		{
			return m_partDeliveryDataTable[part_name];
		}
		return null;
	}

	//save and read delivery progress
	public void SaveDeliveryData(FileStream file)
	{
		//save part count
		byte[] part_count_data = BitConverter.GetBytes(m_partDeliveryDataTable.Count);
		// Writes the part count, then each part's name and fields, which is the block
		// DeliveryManager.ReadDeliveryData expects right after the weapon name.
		DeliveryManager.SaveToFile(file, part_count_data);

		foreach (var pentry in m_partDeliveryDataTable)
		{
			//save part name
			string p = pentry.Key;
			byte[] p_data = Encoding.Default.GetBytes(p);
			DeliveryManager.SaveToFile(file, p_data);
			//save part
			PartDeliveryData pdata = pentry.Value;
			pdata.SaveDeliveryData(file);
		}
	}
	private Dictionary<string, PartDeliveryData> m_partDeliveryDataTable = new Dictionary<string, PartDeliveryData>();
	private string m_weaponName;
}
