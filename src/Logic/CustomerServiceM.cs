/*
 * Exposes a fixed third-party platform string and the web GM URL from SDK common config, with a
 * trailing slash ensured.
 */
using System;



namespace Logic
{
	///<summary>
	/// 客服工具类
	/// 
	///</summary>
	public class CustomerServiceM
	{
		public static string platform3rd 
		{
			get
			{
				return "evil";
			}
		}
		
		public static string webgm
		{
			get
			{
				string url = SdkBase.GetConfig("common")["webgm"];
				if (!url.EndsWith("/")) url += "/";
				return url;
			}
		}
		
	}
}
