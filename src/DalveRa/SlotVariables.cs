using System;
using UnityEngine;
using UI;
using System.Collections.Generic;

namespace DalveRa
{
	public class SlotVariables
	{
		public string CompanyName;
		public string AppName;
		
		public string BuildVersion;
		public string BundleVersion;
        
		public string Referral;
		public List<SlotInfo> Slots;
		public string OfflineSlotId;

		public string iosAppID;
		public string WPPackageName;
		public string WPAppID;

		public string SecurityKey;

		public string GoogleIAP;
		public bool PortraitDemo;

		public string Package
		{
			get
			{
				string package = string.Empty;
				#if UNITY_ANDROID || UNITY_IPHONE
				package = UnityEngine.Application.identifier;
				#endif
				return package;
			}
		}
		
		public string ShortName
		{
			get
			{
				return AppName.ToLower().Replace(" ", "_");
			}
		}
	}
	
}
