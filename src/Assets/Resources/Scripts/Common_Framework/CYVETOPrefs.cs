using UnityEngine;

/// <summary>
/// Wraps PlayerPrefs so every key is stored as "&lt;app id&gt;_&lt;key&gt;". With the default id
/// "10000" and key "score", the stored key is "10000_score".
/// </summary>
public class CYVETOPrefs
{
	/**
	* 应用 id,可以在平台网站创建应用获取应用id,
	* 默认设置为10000,一定要记的修改为自己应用的id
	*/
	public static string cyvetoAppid = "10000";

	/**
	* 初始化应用id
	* CYVETOPrefs.Init(sswappid);使用之前初始化
	* 
	* @param cyvetoAppid 通过平台网站申请的应用id
	* 
	* @return void
	* 
	*/
	public static void Init(string cyvetoAppid)
	{
		CYVETOPrefs.cyvetoAppid = cyvetoAppid;
		// Init may be called again. A later call only changes the prefix, so keys written under
		// the earlier id are no longer read.
		hasInited = true;
	}

	
	private static bool hasInited = false;
	
	/// <summary>
	/// Every public member calls this first. Before Init it logs an error and does nothing, or
	/// returns 0, 0f or an empty string, ignoring any default value passed in.
	/// </summary>
	private static bool checkInit()
	{
		if(!hasInited)
		{
			//初始化	
			Debug.LogError("请先初始化悦游id,在使用SSWPrefs之前先调用SSWPrefs.Init(\"sswappid\")");
			return false;
		}
		
		return true;
	}
	
	
	/**
	* 设置int存储值
	* 
	* @param key 存储键值
	* @param value 存储数值
	* 
	* @return void
	* 
	*/		
	public static void SetInt(string key , int value)
	{
		if(!checkInit())
		{
			return;
		}
		PlayerPrefs.SetInt(cyvetoAppid+"_"+key , value);
	}	

	/**
	* 设置float存储值
	* 
	* @param key 存储键值
	* @param value 存储数值
	* 
	* @return void
	* 
	*/	
	public static void SetFloat(string key , float value)
	{
		if(!checkInit())
		{
			return;
		}
		PlayerPrefs.SetFloat(cyvetoAppid+"_"+key , value);
	}
	
	/**
	* 设置string存储值
	* 
	* @param key 存储键值
	* @param value 存储数值
	* 
	* @return void
	* 
	*/
	public static void SetString(string key , string value)
	{
		if(!checkInit())
		{
			return;
		}		
		PlayerPrefs.SetString(cyvetoAppid+"_"+key , value);
	}

	/**
	* 获取int存储值
	* 
	* @param key 存储键值
	* 
	* @return 键值对应的数值,key不存在返回默认值
	* 
	*/
	public static int GetInt(string key, int defaultValue)
	{
		if(!checkInit())
		{
			return 0;
		}
		return PlayerPrefs.GetInt(cyvetoAppid+"_"+key, defaultValue);		
	}
	
	/**
	* 获取int存储值
	* 
	* @param key 存储键值
	* 
	* @return 键值对应的数值,key不存在返回默认值
	* 
	*/
	public static int GetInt(string key)
	{
		if(!checkInit())
		{
			return 0;
		}		
		return PlayerPrefs.GetInt(cyvetoAppid+"_"+key);		
	}
	
	/**
	* 获取float存储值
	* 
	* @param key 存储键值
	* 
	* @return 键值对应的数值,key不存在返回默认值
	* 
	*/
	public static float GetFloat(string key, float defaultValue)
	{
		if(!checkInit())
		{
			return 0f;
		}
		return PlayerPrefs.GetFloat(cyvetoAppid+"_"+key, defaultValue);		
	}
	
	/**
	* 获取float存储值
	* 
	* @param key 存储键值
	* 
	* @return 键值对应的数值,key不存在返回默认值
	* 
	*/
	public static float GetFloat(string key)
	{
		if(!checkInit())
		{
			return 0f;
		}
		return PlayerPrefs.GetFloat(cyvetoAppid+"_"+key);		
	}
		
	/**
	* 获取string存储值
	* 
	* @param key 存储键值
	* 
	* @return 键值对应的数值,key不存在返回默认值
	* 
	*/
	public static string GetString(string key, string defaultValue)
	{
		if(!checkInit())
		{
			return string.Empty;
		}
		return PlayerPrefs.GetString(cyvetoAppid+"_"+key, defaultValue);		
	}
	
	/**
	* 获取string存储值
	* 
	* @param key 存储键值
	* 
	* @return 键值对应的数值,key不存在返回""
	* 
	*/
	public static string getString(string key)
	{
		if(!checkInit())
		{
			return string.Empty;
		}		
		return PlayerPrefs.GetString(cyvetoAppid+"_"+key);		
	}

	public static void DeleteKey(string key)
	{
		if(!checkInit())
		{
			return;
		}
		PlayerPrefs.DeleteKey(cyvetoAppid+"_"+key);
	}
	
	/// <summary>
	/// Unlike DeleteKey, this clears every PlayerPrefs entry, including ones that are not under
	/// this app id's prefix.
	/// </summary>
	public static void DeleteAll()
	{
		if(!checkInit())
		{
			return;
		}
		PlayerPrefs.DeleteAll();
	}
	public static void Save()
	{
		if(!checkInit())
		{
			return;
		}
		PlayerPrefs.Save();
	}
}
