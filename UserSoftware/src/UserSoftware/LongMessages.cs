/*
 * Looks up a localized multi-line message by id. Each call parses the JSON text in
 * MsgLocale.long_messages_translation into CLongMessage records. The caller then reads
 * LongMessage, which joins the record's lines with CRLF.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq;
using Newtonsoft.Json;

namespace UserSoftware
{
	public class CLongMessage
	{
        public string id { get; set; }
        public string title { get; set; }
        public string[] lines { get; set; }

		public string LongMessage
		{
			get
			{
				string ret = "";
				foreach (string tmp_line in lines)
				{
					// The separator goes only between lines, so {"a","b"} gives "a\r\nb" with no
					// trailing break, and an empty array gives "".
					if (ret != "")
					{
						ret += "\r\n";
					}
					ret += tmp_line;
				}
				return ret;
			}
		}
    }

	public class LongMessages
	{
		static public CLongMessage GetLongMessage(string msgid)
		{
			List<CLongMessage> long_messages = JsonConvert.DeserializeObject<RootLongMessages>(MsgLocale.long_messages_translation).long_messages.ToList();
			// Find returns null when no record has this id.
			return long_messages.Find(x => x.id == msgid);
		}

		// Private types to read JSON file
		private class RootLongMessages
        {
            public CLongMessage[] long_messages { get; set; }
        }

	}
}
