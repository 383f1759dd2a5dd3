/*
 * Plain notification record with a readable ToString; isEmpty returns true whenever title or
 * message is null or empty, whatever the other fields hold.
 */
using UnityEngine;
using System;
public class Notification {
	public int id;
	public string title;
	public string message;
	public string tag;
	public DateTime date;
	public string sysName;
	public string name;

	public override string ToString ()
	{
		return string.Format ("[Notification id:{0} title:{1} message:{2} tag:{3} date:{4}, sysName:{5}, name:{6}]"
			, id, title, message, tag, date, sysName, name);
	}

	public bool isEmpty(){
		return string.IsNullOrEmpty (title) || string.IsNullOrEmpty (message);
	}
}
