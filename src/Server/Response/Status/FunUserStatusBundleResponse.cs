/*
 * Versioned list of status bundle items, each with an id, a name and a points value, mapped by
 * Json.NET from keys matching the property names. The nested BundleItem only holds data, and the
 * outer ToString joins the items with commas.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using Server.http;

namespace Server.Response.Status
{
    public class FunUserStatusBundleResponse
    {
        //{"version": 1,"items": [{"id":44,"name":"ConcertSlot","points":2000}]}
		public FunUserStatusBundleResponse ()
		{
		}

        public int Version { get; set; }
        public IList<BundleItem> Items { get; set; }


		public override string ToString () {
			return string.Format("Version: {0}, Items: {1}", this.Version, this.Items.List2Str(","));
		}

        public class BundleItem
        {
            public BundleItem() { }

            public int Id { get; set; }
            public string Name { get; set; }
            public int Points { get; set; }

            public override string ToString()
            {
                return string.Format("Id: {0}, Name: {1}, Points: {2}", Id, Name, Points);
            }

        }
    }
}
